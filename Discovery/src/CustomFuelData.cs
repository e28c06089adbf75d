using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Discovery
{
    #region AFuelName

    /// <summary>
    /// Character array for fuel name.
    /// </summary>
    public sealed class AFuelName
    {
        /// <summary>
        /// Fuel name length.
        /// </summary>
        public static int FUEL_NAME_LENGTH = 16;

        /// <summary>
        /// Always holds FUEL_NAME_LENGTH + 1 characters, null padded, so its byte form has a fixed
        /// size of 17.
        /// </summary>
        private string fuelName;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AFuelName()
        {
            // Seventeen null characters: sixteen for the name and one for the terminator.
            fuelName = new string('\0', FUEL_NAME_LENGTH + 1);
        }

        /// <summary>
        /// Copy constructor initializes object from string.
        /// </summary>
        /// <param name="_fuelName">Initial fuel name.</param>
        public AFuelName(string _fuelName)
        {
            // Throws on a null name, since FormatFuelName reads its Length.
            fuelName = FormatFuelName(_fuelName);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Implicit conversion operator to string.
        /// </summary>
        /// <param name="fn">AFuelName object to convert to string.</param>
        /// <returns>String without trailing null characters.</returns>
        public static implicit operator string(AFuelName fn)
        {
            // Trailing nulls are padding, so they are dropped when the name is shown as text.
            return fn.fuelName.TrimEnd('\0');
        }

        /// <summary>
        /// Implicit conversion operator string to AFuelName.
        /// </summary>
        public static implicit operator AFuelName(string fn)
        {
            return new AFuelName(fn);
        }

        /// <summary>
        /// Implicit conversion operator to byte array.
        /// </summary>
        public static implicit operator byte[](AFuelName fn)
        {
            // ASCII encoding gives one byte per character, so the result is always 17 bytes;
            // non-ASCII characters become '?'.
            return ASCIIEncoding.ASCII.GetBytes(fn.fuelName);
        }

        /// <summary>
        /// Implicit conversion operator to byte array to AFuelName object.
        /// </summary>
        public static implicit operator AFuelName(byte[] fn)
        {
            // Shorter input is padded and longer input is cut to sixteen characters, so any array
            // length is accepted.
            return new AFuelName(ASCIIEncoding.ASCII.GetString(fn));
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Format fuel name from string to character array.
        /// </summary>
        /// <param name="fn">Fuel name string.</param>
        /// <returns>String with either 0-padding or truncated to FUEL_NAME_LENGTH.</returns>
        static string FormatFuelName(string fn)
        {
            // A name of exactly sixteen characters is padded to seventeen, which leaves room for
            // the terminator.
            if (fn.Length <= FUEL_NAME_LENGTH)
            {
                // For example "Gas" becomes "Gas" followed by fourteen null characters.
                fn = fn.PadRight(FUEL_NAME_LENGTH + 1, '\0');
            }
            else
            {
                // A twenty-character name keeps its first sixteen characters plus a null, so the
                // last four are lost.
                fn = fn.Substring(0, FUEL_NAME_LENGTH) + '\0';
            }

            return fn;
        }

        /// <summary>
        /// Convert to string class override.
        /// </summary>
        /// <returns>String represntation of fuel name.</returns>
        public override String ToString()
        {
            // The length shown is always 17, and the embedded nulls are part of the text.
            return String.Format("fuelName.Length({0:d}), fuelName({1})", fuelName.Length, fuelName);
        }

        /// <summary>
        /// Converts fuel name to a character array and prints it out.
        /// </summary>
        public void PrintName()
        {
            int numChars = fuelName.Length;
            Console.WriteLine("In CustomFuelData-AName, fuelName.Length={0:d} 0x{0:x}", numChars);
            
            char[] aryChar = fuelName.ToCharArray();
            Console.WriteLine("In CustomFuelData-AName, aryChar.Length={0:d} 0x{0:x}", aryChar.Length);
            Console.WriteLine("In CustomFuelData-AName, aryChar:");
            for(int i = 0; i < aryChar.Length; ++i)
            {
                // Lists each character's index, the character itself and its hex code, so padding
                // nulls can be seen.
                Console.WriteLine("\t{0:d}, '{1}', 0x{2:x}", i, aryChar[i], (int)aryChar[i]);
            }
        }

        #endregion Utilities
    }

    #endregion AFuelName

    #region Fuel_Zaltero

    /// <summary>
    /// Custom fuel parameters/coefficient for custom fuels calculations using Jalnolix Arctic non-proprietary equationss.
    /// </summary>
    public sealed class Fuel_Zaltero
    {
        /// <summary>
        /// Number of fuel coefficients.
        /// </summary>
        public const int NUM_COEF_JALNOLIX = 12;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Fuel_Zaltero()
        {
            // Every coefficient starts at zero so a fresh object packs into a defined packet.
            CoefDK1 = 0.0f;
            CoefDK2 = 0.0f;
            CoefDK3 = 0.0f;
            CoefDK4 = 0.0f;
            CoefDK5 = 0.0f;
            CoefDK6 = 0.0f;
            CoefDK7 = 0.0f;
            CoefDK10 = 0.0f;
            CoefDK11 = 0.0f;
            CoefDK12 = 0.0f;
            CoefMBTU = 0.0f;
            CoefGJ = 0.0f;
            // An all-null name keeps the packed layout at its fixed size.
            FuelName = new AFuelName();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Fuel_Zaltero(float coefDK1, float coefDK2, float coefDK3, float coefDK4, float coefDK5, float coefDK6, float coefDK7, float coefDK10,
            float coefDK11, float coefDK12, float coefMBTU, float coefGJ, string fuelName)
        {
            CoefDK1 = coefDK1;
            CoefDK2 = coefDK2;
            CoefDK3 = coefDK3;
            CoefDK4 = coefDK4;
            CoefDK5 = coefDK5;
            CoefDK6 = coefDK6;
            CoefDK7 = coefDK7;
            CoefDK10 = coefDK10;
            CoefDK11 = coefDK11;
            CoefDK12 = coefDK12;

            CoefMBTU = coefMBTU;
            CoefGJ = coefGJ;
            FuelName = new AFuelName(fuelName);
        }

        /// <summary>
        /// Constructor initializes from byte array.
        /// </summary>
        /// <param name="custFuelPkt">Custom fuel data in packet format.</param>
        public Fuel_Zaltero(CustomFuelDataPacket custFuelPkt)
        {
            // Fills the coefficients and the name from the buffer; the packet's Jalnolix flag is not
            // checked.
            PacketToCustomFuelData(custFuelPkt);
        }

        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K1.
        /// </summary>
        public Single CoefDK1 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K2.
        /// </summary>
        public Single CoefDK2 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K3.
        /// </summary>
        public Single CoefDK3 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K4.
        /// </summary>
        public Single CoefDK4 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K5.
        /// </summary>
        public Single CoefDK5 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K6.
        /// </summary>
        public Single CoefDK6 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K7.
        /// </summary>
        public Single CoefDK7 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K10.
        /// </summary>
        public Single CoefDK10 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K11.
        /// </summary>
        public Single CoefDK11 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - K12.
        /// </summary>
        public Single CoefDK12 { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - MBTU.
        /// </summary>
        public Single CoefMBTU { get; set; }
        /// <summary>
        /// Jalnolix Arctic non-proprietary coefficient - GJ.
        /// </summary>
        public Single CoefGJ { get; set; }
        /// <summary>
        /// Instrument Technician assigned fuel name.
        /// </summary>
        public AFuelName FuelName { get; set; }


        /// <summary>
        /// Fuel coefficients to array.
        /// </summary>
        /// <returns>Float array of fuel coefficients.</returns>
        public float[] CoefficientsToArray()
        {
            // This order is the wire layout: twelve floats in the order K1 to K7, K10 to K12, then
            // MBTU and GJ, with no K8 or K9.
            float[] aryVal =
            {
                CoefDK1, CoefDK2, CoefDK3, CoefDK4,
                CoefDK5, CoefDK6, CoefDK7, CoefDK10,
                CoefDK11, CoefDK12, CoefMBTU, CoefGJ
            };

            return aryVal;
        }

        /// <summary>
        /// Fuel coefficients from array.
        /// </summary>
        /// <param name="coefAry">Float array of fuel coefficients.</param>
        public void CoefficientsFromArray(float[] coefAry)
        {
            // The indexes must match the order in CoefficientsToArray; an array shorter than
            // twelve throws.
            CoefDK1 = coefAry[0];
            CoefDK2 = coefAry[1];
            CoefDK3 = coefAry[2];
            CoefDK4 = coefAry[3];

            CoefDK5 = coefAry[4];
            CoefDK6 = coefAry[5];
            CoefDK7 = coefAry[6];
            CoefDK10 = coefAry[7];

            CoefDK11 = coefAry[8];
            CoefDK12 = coefAry[9];
            CoefMBTU = coefAry[10];
            CoefGJ = coefAry[11];
        }

        /// <summary>
        /// Converts custom Jalnolix fuel data to packet format for communication transport.
        /// </summary>
        /// <returns>Populated CustomFuelDataPacket object.</returns>
        public CustomFuelDataPacket CustomFuelDataToPacket()
        {
            CustomFuelDataPacket custFuelPkt = new CustomFuelDataPacket();
            // The flag records which formula the buffer holds, since the bytes themselves do not
            // say.
            custFuelPkt.Jalnolix = true;

            float[] aryFuelCoef = CoefficientsToArray();
            using (System.IO.MemoryStream memStrm = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(memStrm))
                {
                    for(int i = 0; i < aryFuelCoef.Length; ++i)
                    {
                        // Each float is written as 4 little-endian bytes, so the twelve take up 48
                        // bytes.
                        bw.Write(aryFuelCoef[i]);
                    }

                    // Writes the 16 name bytes at offset 48, which ends at byte 64, as the reader
                    // takes them; the terminator does not fit the packet.
                    bw.Write((byte[])FuelName, 0, AFuelName.FUEL_NAME_LENGTH);

                    // pad out fuel data out.
                    if(memStrm.Length < CustomFuel_Common.FUEL_PACKET_SIZE)
                    {
                        for(int i = (int)memStrm.Length; i < CustomFuel_Common.FUEL_PACKET_SIZE; ++i)
                        {
                            bw.Write((byte)0);
                        }
                    }

                    custFuelPkt.PktBuf = memStrm.ToArray();
                }

            }

            return custFuelPkt;
        }

        /// <summary>
        /// Converts packetized fuel custom data into data object.
        /// </summary>
        /// <param name="custFuelPkt">Populated custom fuel packet.</param>
        public void PacketToCustomFuelData(CustomFuelDataPacket custFuelPkt)
        {
            // The array is used only to get a buffer of the right length; its values are
            // overwritten.
            float[] aryFuelCoef = CoefficientsToArray();

            using(System.IO.MemoryStream memStrm = new System.IO.MemoryStream(custFuelPkt.PktBuf))
            {
                using(System.IO.BinaryReader br = new System.IO.BinaryReader(memStrm))
                {
                    for(int i = 0; i < aryFuelCoef.Length; ++i)
                    {
                        // A buffer shorter than 48 bytes throws EndOfStreamException here.
                        aryFuelCoef[i] = br.ReadSingle();
                    }

                    // Reads only sixteen name bytes, leaving the terminator unread; a shorter tail
                    // still gives a padded name.
                    FuelName = (AFuelName)br.ReadBytes(AFuelName.FUEL_NAME_LENGTH);
                }
            }

            // The coefficients are applied only after the whole read succeeds, so a short buffer
            // leaves them unchanged.
            CoefficientsFromArray(aryFuelCoef);
        }


        /// <summary>
        /// String representation of this data class.
        /// </summary>
        /// <returns>Formatted string for this object.</returns>
        public override String ToString()
        {
            // The name is shown through AFuelName.ToString, so it includes its length and padding.
            return String.Format("CoefDK1({0:g}, CoefDK2({1:g}), CoefDK3({2:g}), CoefDK4({3:g}), CoefDK5({4:g}), CoefDK6({5:g}), " +
                "CoefDK7({6:g}), CoefDK10({7:g}), CoefDK11({8:g}), CoefDK12({9:g}), CoefMBTU({10:g}), CoefGJ({11:g}), FuelName->({12})",
                CoefDK1, CoefDK2, CoefDK3, CoefDK4, CoefDK5, CoefDK6, CoefDK7, CoefDK10,
                CoefDK11, CoefDK12, CoefMBTU, CoefGJ, FuelName.ToString());
        }
    }

    #endregion Fuel_Zaltero

    #region Fuel_Sieg

    /// <summary>
    /// Custom fuel parameters/coefficients for custom fuel calculations using Seigert equation.
    /// </summary>
    public sealed class Fuel_Sieg
    {
        /// <summary>
        /// Number of fuel parameters.
        /// </summary>
        public const int NUM_COEF_SIEGERT = 7;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Fuel_Sieg()
        {
            // All seven coefficients start at zero so an empty object still packs to a defined
            // layout.
            CoefA2 = 0.0f;
            CoefB = 0.0f;
            CoefCO2Max = 0.0f;
            CoefMBTU = 0.0f;
            CoefGJ = 0.0f;
            CoefT0 = 0.0f;
            CoefLH = 0.0f;
            FuelName = new AFuelName();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="coefA2">Seigert coefficient - A2.</param>
        /// <param name="coefB">Seigert coefficient - B.</param>
        /// <param name="coefCO2Max">Seigert coefficient - CO2Max.</param>
        /// <param name="coefMBTU">MBTU coefficient.</param>
        /// <param name="coefGJ">GJ coefficient.</param>
        /// <param name="coefT0">Seigert coefficient - T0.</param>
        /// <param name="coefLH">Seigert coefficient - LH.</param>
        /// <param name="fuelName">Fuel name.</param>
        public Fuel_Sieg(float coefA2, float coefB, float coefCO2Max, float coefMBTU, float coefGJ, float coefT0, float coefLH, string fuelName)
        {
            CoefA2 = coefA2;
            CoefB = coefB;
            CoefCO2Max = coefCO2Max;
            CoefMBTU = coefMBTU;
            CoefGJ = coefGJ;
            CoefT0 = coefT0;
            CoefLH = coefLH;
            FuelName = new AFuelName(fuelName);
        }

        /// <summary>
        /// Constructor initializes from byte array.
        /// </summary>
        /// <param name="custFuelPkt">Custom fuel data in packet format.</param>
        public Fuel_Sieg(CustomFuelDataPacket custFuelPkt)
        {
            PacketToCustomFuelData(custFuelPkt);
        }

        /// <summary>
        /// Seigert coefficient - A2.
        /// </summary>
        public Single CoefA2 { get; set; }
        /// <summary>
        /// Seigert coefficient - B.
        /// </summary>
        public Single CoefB { get; set; }
        /// <summary>
        /// Seigert coefficient - CO2Max.
        /// </summary>
        public Single CoefCO2Max { get; set; }
        /// <summary>
        /// Seigert coefficient - MBTU.
        /// </summary>
        public Single CoefMBTU { get; set; }
        /// <summary>
        /// Seigert coefficient - GJ.
        /// </summary>
        public Single CoefGJ { get; set; }
        /// <summary>
        /// Seigert coefficient - T0.
        /// </summary>
        public Single CoefT0 { get; set; }
        /// <summary>
        /// Seigert coefficient - LH.
        /// </summary>
        public Single CoefLH { get; set; }
        /// <summary>
        /// User-assigned fuel name string.
        /// </summary>
        public AFuelName FuelName { get; set; }

        /// <summary>
        /// Fuel coefficients to array.
        /// </summary>
        /// <returns>Float array of fuel coefficients.</returns>
        public float[] CoefficientsToArray()
        {
            // The wire order is A2, B, CO2Max, MBTU, GJ, T0, LH, and must match
            // CoefficientsFromArray.
            float[] aryVal =
            {
                CoefA2, CoefB, CoefCO2Max, CoefMBTU, CoefGJ, CoefT0, CoefLH
            };

            return aryVal;
        }

        /// <summary>
        /// Fuel coefficients from array.
        /// </summary>
        /// <param name="coefAry">Float array of fuel coefficients.</param>
        public void CoefficientsFromArray(float[] coefAry)
        {
            // The indexes mirror CoefficientsToArray; an array shorter than seven throws.
            CoefA2 = coefAry[0];
            CoefB = coefAry[1];
            CoefCO2Max = coefAry[2];
            CoefMBTU = coefAry[3];
            CoefGJ = coefAry[4];
            CoefT0 = coefAry[5];
            CoefLH = coefAry[6];
        }

        /// <summary>
        /// Converts custom Seigert fuel data to packet format for communication transport.
        /// </summary>
        /// <returns>Populated CustomFuelDataPacket object.</returns>
        public CustomFuelDataPacket CustomFuelDataToPacket()
        {
            CustomFuelDataPacket custFuelPkt = new CustomFuelDataPacket();
            // False marks the Seigert layout, which packs seven floats.
            custFuelPkt.Jalnolix = false;

            float[] aryFuelCoef = CoefficientsToArray();
            using (System.IO.MemoryStream memStrm = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(memStrm))
                {
                    for (int i = 0; i < aryFuelCoef.Length; ++i)
                    {
                        // Seven floats take 28 bytes, so the name begins at offset 28.
                        bw.Write(aryFuelCoef[i]);
                    }

                    // The 17 name bytes end at byte 45.
                    bw.Write((byte[])FuelName);

                    // pad out fuel data out.
                    if (memStrm.Length < CustomFuel_Common.FUEL_PACKET_SIZE)
                    {
                        // Zero bytes fill from 45 up to 64, so this layout always yields a 64-byte
                        // buffer.
                        for (int i = (int)memStrm.Length; i < CustomFuel_Common.FUEL_PACKET_SIZE; ++i)
                        {
                            bw.Write((byte)0);
                        }
                    }

                    custFuelPkt.PktBuf = memStrm.ToArray();
                }

            }

            return custFuelPkt;
        }

        /// <summary>
        /// Converts packetized fuel custom data into data object.
        /// </summary>
        /// <param name="custFuelPkt">Populated custom fuel packet.</param>
        public void PacketToCustomFuelData(CustomFuelDataPacket custFuelPkt)
        {
            float[] aryFuelCoef = CoefficientsToArray();

            using (System.IO.MemoryStream memStrm = new System.IO.MemoryStream(custFuelPkt.PktBuf))
            {
                using (System.IO.BinaryReader br = new System.IO.BinaryReader(memStrm))
                {
                    for (int i = 0; i < aryFuelCoef.Length; ++i)
                    {
                        // Reads 28 bytes of coefficients; a shorter buffer throws before any field
                        // changes.
                        aryFuelCoef[i] = br.ReadSingle();
                    }

                    // Reads the sixteen name bytes from offset 28; the terminator and the padding
                    // are skipped.
                    FuelName = (AFuelName)br.ReadBytes(AFuelName.FUEL_NAME_LENGTH);
                }
            }

            CoefficientsFromArray(aryFuelCoef);
        }

        /// <summary>
        /// String representation of this data class.
        /// </summary>
        /// <returns>Formatted string for this object.</returns>
        public override String ToString()
        {
            return String.Format("CoefA2({0:g}, CoefB({1:g}), CoefCO2Max({2:g}), CoefMBTU({3:g}), CoefGJ({4:g}), CoefT0({5:g}), CoefLH({6:g}), FuelName->({7})",
                CoefA2, CoefB, CoefCO2Max, CoefMBTU, CoefGJ, CoefT0, CoefLH, FuelName.ToString());
        }
    }

    #endregion Fuel_Sieg

    #region CustomFuel_Common Info

    /// <summary>
    /// Custom fuel data in packet format.
    /// </summary>
    public sealed class CustomFuelDataPacket
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomFuelDataPacket()
        {
            // Starts as 64 zero bytes; the pack methods replace the buffer rather than fill this
            // one.
            PktBuf = new byte[CustomFuel_Common.FUEL_PACKET_SIZE];
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pktBuf">Packet buffer.</param>
        public CustomFuelDataPacket(byte[] pktBuf)
        {
            // The array is stored as given, without any size check, and is shared with the caller.
            PktBuf = pktBuf;
        }

        /// <summary>
        /// Packeted bytes to represent the fuel data.
        /// </summary>
        public byte[] PktBuf { get; set; }

        /// <summary>
        /// Formula type.
        /// </summary>
        /// <remarks>
        /// True = Jalnolix; False = Seigert.
        /// </remarks>
        public bool Jalnolix { get; set; }
    }

    /// <summary>
    /// Common values needed to support Custom Fuel processing within Analyzer and PC.
    /// </summary>
    public sealed class CustomFuel_Common
    {
        #region Members

        /// <summary>
        /// Packet size of custom fuel data.
        /// </summary>
        public static int FUEL_PACKET_SIZE = 64;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomFuel_Common()
        {
        }

        #endregion Constructors
    }

    #endregion CustomFuel_Common Info
}
