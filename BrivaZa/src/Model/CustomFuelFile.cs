/*
 * Converts a custom fuel definition between a binary file and the packet buffer of a
 * CustomFuelDataPacket. Reading loads the whole file into memory and takes a leading 32-bit word
 * whose low byte selects the Jalnolix layout or the Sieg layout. It then copies that layout's
 * float coefficients and fixed-length name bytes into the packet buffer in file order. Writing
 * builds the same flag, coefficients and name from the packet through the Fuel_Zaltero or
 * Fuel_Sieg wrapper, then appends a CRC16 over those bytes and a 16-bit zero word. File errors of
 * the caught kinds are shown to the user in a message box rather than thrown.
 */
using System;
using System.IO;
using Discovery;

namespace BrivaZa.Model
{
    public class CustomFuelFile
    {
        /// <summary>
        /// Display a message box showing that an exception has occurred.
        /// </summary>
        /// <param name="filePath">The file being read appears here.</param>
        /// <param name="ex">The exception that occurred.  Its type is seen here.</param>
        private static void OutputInformationalMessage(string filePath, Exception ex)
        {
            // ex.ToString() puts the exception type, message and stack trace into the text, so the
            // box can get long.
            string sMessage = "For the file '" + filePath + "' the exception '" + ex.ToString() + "' occurred.";
            string sErrorLabel = "Exception detected";
            System.Windows.MessageBoxButton OkayButton = System.Windows.MessageBoxButton.OK;
            // Blocks the calling thread until the user presses OK, so a failed read or write waits
            // on the user before returning.
            System.Windows.MessageBox.Show(sMessage, sErrorLabel, OkayButton);
        }

        /// <summary>
        /// Read in the custom fuel file.
        /// </summary>
        /// <param name="filePath">The filename is passed here.</param>
        /// <returns>The custom fuel data is returned here.</returns>
        public static CustomFuelDataPacket ReadCustomFuelFile(string filePath)
        {
            CustomFuelDataPacket pktFuel = new CustomFuelDataPacket();
            // A null or empty path skips all file access and the method returns null, the same
            // value as for a failed read.
            if ((filePath != null) && (filePath.Length > 0))
            {
                try
                {
                    // The whole file is read at once, so the file is closed before parsing starts;
                    // a file too short for a ReadUInt32 or ReadSingle ends in an
                    // EndOfStreamException, which is an IOException and is caught below.
                    System.IO.BinaryReader brInputFuelData = new System.IO.BinaryReader(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filePath)));
                    // The writer wraps the packet's own buffer, so each Write fills PktBuf in
                    // place from offset 0 and the buffer is not resized.
                    System.IO.BinaryWriter bwInputFuelData = new System.IO.BinaryWriter(new MemoryStream(pktFuel.PktBuf));
                    uint zaltero = brInputFuelData.ReadUInt32();
                    // Only the low byte of the flag word counts: for example 0x00000100 masks to 0
                    // and selects the Sieg layout, while 0x00000001 selects Jalnolix.
                    zaltero = zaltero & 0xFF;
                    pktFuel.Jalnolix = (zaltero != 0);
                    if (pktFuel.Jalnolix)
                    {
                        for (int z = 0; z < Fuel_Zaltero.NUM_COEF_JALNOLIX; ++z)
                        {
                            float LocalCoefficient = brInputFuelData.ReadSingle();
                            bwInputFuelData.Write(LocalCoefficient);
                        }
                        // ReadBytes returns fewer than FUEL_NAME_LENGTH bytes if the file ends
                        // early, and only those are copied into the buffer.
                        byte[] FuelNameTempString = brInputFuelData.ReadBytes(AFuelName.FUEL_NAME_LENGTH);
                        bwInputFuelData.Write(FuelNameTempString);
                    }
                    else
                    {
                        for (int z = 0; z < Fuel_Sieg.NUM_COEF_SIEGERT; ++z)
                        {
                            float LocalCoefficient = brInputFuelData.ReadSingle();
                            bwInputFuelData.Write(LocalCoefficient);
                        }
                        byte[] FuelNameTempString = brInputFuelData.ReadBytes(AFuelName.FUEL_NAME_LENGTH);
                        bwInputFuelData.Write(FuelNameTempString);
                    }
                }
                catch (FileNotFoundException fnfEx)
                {
                    // On any caught error the partly filled packet is dropped and null is
                    // returned, so callers must check for null.
                    OutputInformationalMessage(filePath, fnfEx);
                    pktFuel = null;
                }
                catch (InvalidOperationException ioEx)
                {
                    OutputInformationalMessage(filePath, ioEx);
                    pktFuel = null;
                }
                catch (IOException ioex)
                {
                    OutputInformationalMessage(filePath, ioex);
                    pktFuel = null;
                }
            }
            else
            {
                // Empty the packet if there is no filename.
                pktFuel = null;
            }
            return pktFuel;
        }

        /// <summary>
        /// Write the fuel file.
        /// </summary>
        /// <param name="filePath">The file path is passed here.</param>
        /// <param name="pktFuel">The fuel data is passed here.</param>
        /// <returns>True is returned if successful.</returns>
        public static bool WriteCustomFuelFile(string filePath, CustomFuelDataPacket pktFuel)
        {
            // Stays false unless the bytes reach the file; a missing path or a caught exception
            // both give false.
            bool bResult = false;
            if ((filePath != null) && (filePath.Length > 0))
            {
                try
                {
                    System.IO.BinaryReader brInputFuelData = new System.IO.BinaryReader(new System.IO.MemoryStream(pktFuel.PktBuf));
                    MemoryStream msOutputFileData = new MemoryStream();
                    System.IO.BinaryWriter bwOutputFileData = new System.IO.BinaryWriter(msOutputFileData);
                    // The flag is written as a full 32-bit word of 1 or 0, matching the four bytes
                    // the reader consumes.
                    bwOutputFileData.Write((uint)(pktFuel.Jalnolix ? 1 : 0));
                    if (pktFuel.Jalnolix)
                    {
                        Fuel_Zaltero fuel = new Fuel_Zaltero(pktFuel);
                        // Coefficients come from the wrapper's CoefficientsToArray, so their count
                        // and order follow that type.
                        float[] array = fuel.CoefficientsToArray();
                        for (int i = 0; i < array.Length; i++)
                        {
                            bwOutputFileData.Write(array[i]);
                        }
                        bwOutputFileData.Write((byte[])fuel.FuelName);
                    }
                    else
                    {
                        Fuel_Sieg fuel = new Fuel_Sieg(pktFuel);
                        float[] array = fuel.CoefficientsToArray();
                        for (int i = 0; i < array.Length; i++)
                        {
                            bwOutputFileData.Write(array[i]);
                        }
                        bwOutputFileData.Write((byte[])fuel.FuelName);
                    }
                    // ToArray copies what is written so far: flag, coefficients and name, which is
                    // the range the CRC covers.
                    byte[] FuelArray = msOutputFileData.ToArray();
                    UInt16 CRCResult = Discovery.CRCTool.CRC16(FuelArray, 0, FuelArray.Length);
                    // The CRC and the following zero word are written after the checksum is taken,
                    // so they are not covered by it; the reader does not read either of them.
                    bwOutputFileData.Write(CRCResult);
                    UInt16 FuelDataReadyToBeProgrammed = 0;
                    bwOutputFileData.Write(FuelDataReadyToBeProgrammed);                    
                    byte[] FuelNewArray = msOutputFileData.ToArray();
                    // WriteAllBytes creates or overwrites the file in one call.
                    System.IO.File.WriteAllBytes(filePath, FuelNewArray);
                    bResult = true;
                }
                catch (InvalidOperationException ioEx)
                {
                    OutputInformationalMessage(filePath, ioEx);
                }
                catch (IOException ioex)
                {
                    OutputInformationalMessage(filePath, ioex);
                }
            }
            return bResult;

        }
    }
}
