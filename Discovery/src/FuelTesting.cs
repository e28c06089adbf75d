using System;
using System.Diagnostics;

namespace Discovery
{
    public class FuelTesting
    {
        /// <summary>
        /// Traces which equation the custom fuel packet uses, then its decoded fields. The Jalnolix
        /// flag in the packet selects Jalnolix; anything else is treated as Siegert.
        /// </summary>
        public static void OutputFuelData(SerializableCustomFuelPacket serFuelPkt)
        {
            CustomFuelDataPacket custFuelPkt = serFuelPkt.Data;

            // Determine the enum for Type of Fuel Selection
            EquationTypes fuelType = (custFuelPkt.Jalnolix) ? EquationTypes.Jalnolix : EquationTypes.Siegert;
            Trace.WriteLine("Custom Fuel: EquationTypes=" + fuelType.ToString());

            // Each equation type has its own decoder class, so the packet must go to the one that
            // matches the flag.
            if (fuelType.Equals(EquationTypes.Jalnolix))
            {
                Fuel_Zaltero fuelZaltero = new Fuel_Zaltero();
                fuelZaltero.PacketToCustomFuelData(custFuelPkt);
                Trace.WriteLine("Custom Fuel: Jalnolix=" + fuelZaltero.ToString());
            }
            else
            {
                Fuel_Sieg fuelSieg = new Fuel_Sieg();
                fuelSieg.PacketToCustomFuelData(custFuelPkt);
                Trace.WriteLine("Custom Fuel: Siegert=" + fuelSieg.ToString());
            }
            
        }

        /// <summary>
        /// Blocks until the command completes. If there is no response, nothing is traced.
        /// </summary>
        public static void OutputCurrentEquationType(ITransport _transport)
        {
            GetEquationTypeCommand cmd = new GetEquationTypeCommand(_transport);
            cmd.Execute().Wait();
            if (cmd.Response != null)
            {
                // The raw enum id from the instrument is cast straight to EquationTypes, so an
                // unknown id prints as a bare number.
                EquationTypes fuelType = (EquationTypes)cmd.Response.EnumValueId.Data;
                Trace.WriteLine("OutputCurrentEquationType: Type=" + fuelType.ToString());
            }
        }

    }
}
