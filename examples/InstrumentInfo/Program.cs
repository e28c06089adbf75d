/*
 * Starts a USB transport, then sends an instrument-type status request and a serial-number request
 * one after the other, waiting on each. It prints both replies and returns 1 if the transport does
 * not start or either reply is null, and 0 otherwise.
 */
using System;
using Discovery;

namespace InstrumentInfo
{
    /// <summary>
    /// Opens the instrument over USB and prints its information and serial number.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            var transport = new USBTransport();
            if (!transport.Start())
            {
                Console.WriteLine("No instrument found.");
                return 1;
            }

            var info = new InstrumentTypeStatusCommand(transport);
            info.Execute().Wait();
            var serial = new GetSerialNumberCommand(transport);
            serial.Execute().Wait();
            if (info.Response == null || serial.Response == null)
            {
                Console.WriteLine("The instrument did not answer.");
                return 1;
            }

            Console.WriteLine(info.Response);
            Console.WriteLine("Serial number: {0}", (string)serial.Response);
            return 0;
        }
    }
}
