using System;
using System.Linq;
using System.IO; // MemoryStream and BinaryReader type
using System.Diagnostics;

namespace Discovery
{
    /// <summary>
    /// Encapsulates data from DeviceSpecificFlashData.xlsx file.
    /// </summary>
    public class DeviceProgramData
    {
        /// <summary>
        /// eg. "MPC5746R"
        /// </summary>
        public byte CPUType;

        /// <summary>
        /// eg. 0x08014001
        /// </summary>
        public uint StartOfRange;
        
        /// <summary>
        /// eg. 0x000BC000
        /// </summary>
        public uint SizeOfRange;

        /// <summary>
        /// eg. 1024
        /// </summary>
        public uint BlockSize;
    }

    /// <summary>
    /// Encapsulates methods to deserialize flash packages.
    /// </summary>
    public class FlashTesting
    {
        /// <summary>
        /// Instance data to hold the legacy hardcoded constants.
        /// </summary>
        public static DeviceProgramData devProgInfo = new DeviceProgramData();

        /// <summary>
        /// Lookup device specific
        /// </summary>
        /// <param name="devType"></param>
        /// <returns></returns>
        public static DeviceProgramData GetDeviceData(DerivedInstrumentType devType) {
            // Values defined on 4 Mar 2014
            // Each call starts from zeros in a new object, so a result is not changed by later calls.
            devProgInfo = new DeviceProgramData();
            switch (devType) {
                case DerivedInstrumentType.INSTRU_FPRO:
                    devProgInfo.CPUType = 3;
                    devProgInfo.StartOfRange = 0x08004000u;
                    devProgInfo.SizeOfRange = 0x000BC000u;
                    devProgInfo.BlockSize = 1024u;
                    break;
                // PCA2, PCA3 and any type not listed change nothing, so they return zeros.
                case DerivedInstrumentType.INSTRU_PCA2:
                case DerivedInstrumentType.INSTRU_PCA3:
                    break;
                case DerivedInstrumentType.INSTRU_PCA400:
                    devProgInfo.CPUType = 3;
                    devProgInfo.StartOfRange = 0x08008000u;
                    devProgInfo.SizeOfRange = 0x000BC000u;
                    devProgInfo.BlockSize = 1024u;
                    break;
            }
            return devProgInfo;
        }

        /// <summary>
        /// FlashPackage file path depends on device type and models/versions.
        /// </summary>
        /// <param name="devType"></param>
        /// <returns></returns>
        public static string GetFlashPackageFilePath(DerivedInstrumentType devType, string pkgVersion) {
            // Stays null for any device or version not matched below; callers must check for it.
            string pkgFilePath = null;

            switch (devType) {
                case DerivedInstrumentType.INSTRU_FPRO:
                    // Paths are relative to the process working directory, so they resolve only
                    // when run from the expected build folder.
                    if (pkgVersion.Equals("1.20")) {
                        // Above The Zinfandel folder enlistment
                        string fixtureToIvybridgeLevels = @"..\..\..\";
                        // Above the Ivybridge enlistment
                        string ivybridgeToDestinationLevels = @"..\";
                        // Next we navigate into the Ivybridge app
                        string destinationToPkg = @"DfxFixture\DfxFixtureApp\FirmwarePackages\0024-1598 Insight Plus Main Software\00241598r3.pkg";
                        // Combine path with relative paths
                        pkgFilePath = fixtureToIvybridgeLevels + ivybridgeToDestinationLevels + destinationToPkg;
                    } else if (pkgVersion.Equals("1.17")) {
                        // Next we navigate to instrument firmware
                        string fixtureToIvybridgeLevels = @"..\..\..\";
                        string ivybridgeToDestinationLevels = @"..\..\..\..\..\";
                        string destinationToPkg = @"releases\InsightPlus\instr-V1.17\CompleteJupiter\In-Plus_Application.pkg";
                        // Combine path with relative paths
                        pkgFilePath = fixtureToIvybridgeLevels + ivybridgeToDestinationLevels + destinationToPkg;
                    }
                break;

                case DerivedInstrumentType.INSTRU_PCA2:
                case DerivedInstrumentType.INSTRU_PCA3:
                break;
            }

            return pkgFilePath;
        }

        /// <summary>
        /// Reads a file and returns it's contents as a byte array.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] GetFlashPackageFileContents(string filePath) {
            byte[] pkgBuffer = null;

            try {
                // Only a missing file is caught, and it returns null. Other IO errors, such as a
                // missing directory or denied access, propagate.
                pkgBuffer =  File.ReadAllBytes(filePath);
            } catch (System.IO.FileNotFoundException fnfe) {
                Console.WriteLine(fnfe.ToString());
            }

            return pkgBuffer;
        }

        /// <summary>
        /// Deserializes a flash package file from a raw byte array or a
        /// BinaryReader instance.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="getByteContents"></param>
        /// <returns></returns>
        public static SerializableFlashPkgData DeserializeFlashPackage(string filePath,
                                                                       bool getByteContents) {
            SerializableFlashPkgData rspData = new SerializableFlashPkgData( new FlashPkgData() );

            // True loads the whole file into memory first; false streams it from disk. Both feed
            // the same Deserialize call.
            if (getByteContents) 
                using (MemoryStream ms = new MemoryStream(GetFlashPackageFileContents(filePath)) ) 
                using (BinaryReader br = new BinaryReader(ms) ) {
                    rspData.Deserialize (br);
            } else {
                // The reader owns the FileStream and closes it on dispose.
                FileInfo fileInfo = new FileInfo(filePath);
                using (BinaryReader br = new BinaryReader(fileInfo.OpenRead())) {
                    rspData.Deserialize(br);
                }
            }

            return rspData;
        }

        public static SerializableFlashPkgData DeserializeFlashPackage(string filePath) {
            SerializableFlashPkgData rspData = new SerializableFlashPkgData(new FlashPkgData());

            FileInfo fileInfo = new FileInfo(filePath);
            using (BinaryReader br = new BinaryReader(fileInfo.OpenRead())) {
                rspData.Deserialize(br);
            }

            return rspData;
        }

        /// <summary>
        /// Setup and verify the legacy hardcoded device data.
        /// </summary>
        public static SerializableFlashPkgData SetupFlashingTest(DerivedInstrumentType devType,
                                                                 string pkgVersion) {
            // Get the device data still hardcoded in the legacy implementation
            DeviceProgramData devData = GetDeviceData(devType);

            // Verify all the flashing package values still returned hardcoded in the legacy implementation
            string filePath = GetFlashPackageFilePath(devType, pkgVersion);
            Trace.WriteLine("FlashPackage file: devType=" + devType.ToString() + " pkgVersion " + pkgVersion);
            if (filePath != null) {
                Trace.WriteLine("\t" + filePath);
                Trace.WriteLine("\t " + (File.Exists(filePath) ? "exists" : "nonexistant"));
            } else {
                Trace.WriteLine("ERROR: Undefined devType & pkgVersion.");
            }

            // Output the deserialized file contents
            SerializableFlashPkgData pkgData = DeserializeFlashPackage(filePath);

            OutputSerializedFlashData(pkgData);

            return pkgData;
        }

        /// <summary>
        /// Outputs the raw hexadecimal contents of FlashPackage file.
        /// </summary>
        /// <param name="fileContent"></param>
        public static void OutputFlashPackageBytes(byte[] fileContent)
        {
            // Determine Header vs. DataBytes
            FlashPkgData pkgData = new FlashPkgData();
            // The header size comes from a default FlashPkgData, not from the file, so the split
            // assumes a fixed-size header.
            uint hdrSize = pkgData.CalcHeaderDataSize();

            Trace.WriteLine("FlashPackage file contents:");
            Trace.WriteLine("\t Header, length=" + hdrSize + " data:");
            Trace.Write("\t\t ");
            // fileContent must hold at least hdrSize + 20 bytes, or indexing throws.
            for (uint ix = 0; ix < hdrSize; ix++) {
                Trace.Write(" " + fileContent[ix]);
            }
            Trace.WriteLine("");

            const uint NUMBER_TO_OUTPUT = 20;  // some arbitrary number for debugging

            uint dataSize = (uint)fileContent.Length - hdrSize;
            Trace.WriteLine("\t Data, length=" + dataSize + "; data for " + NUMBER_TO_OUTPUT + " bytes:");
            Trace.Write("\t\t ");
            for (uint ix = hdrSize; ix < hdrSize + NUMBER_TO_OUTPUT; ix++) {
                Trace.Write(" " + fileContent[ix]);
            }
            Trace.WriteLine("");
        }

        /// <summary>
        /// Reads the hexadecimal data extracted from a download of FlashPackage file.
        /// </summary>
        /// <param name="pkgData"></param>
        public static void OutputSerializedFlashData(SerializableFlashPkgData pkgData)
        {
            const UInt32 NUMBER_TO_OUTPUT = 20; // some arbitrary number for debugging

            Trace.WriteLine("pkgData:" + pkgData.Data.ToString());
            Trace.Flush();

            Trace.Write("\t pgmData, " + NUMBER_TO_OUTPUT + " bytes:");
            // Assumes FlashPgmData has at least 20 entries.
            for (UInt32 ix = 0; ix < NUMBER_TO_OUTPUT; ix++)
            {
                string hexString = string.Format("0x{0:x}", pkgData.Data.PkgProgramData.FlashPgmData[ix]);
                Trace.Write(" " + hexString);
            }
            Trace.WriteLine("");

            Trace.Flush();
        }

        /// <summary>
        /// Helper method to debug which values were transmitted across the wire. 
        /// </summary>
        /// <param name="cpuSpec"></param>
        public static void OutputCpuSpecificData(SerializableByteArray cpuSpec)
        {
            Trace.WriteLine("CPUSpecificData contents:");
            // An empty array is reported explicitly so that it is not mistaken for missing trace
            // output.
            if (cpuSpec.Data.Length != 0)
            {
                Trace.Write("\t Data: ");
                for (UInt32 ix = 0; ix < cpuSpec.Data.Length; ix++)
                {
                    string hexString = string.Format("0x{0:x}", cpuSpec.Data[ix]);
                    Trace.Write(" " + hexString);
                }
                Trace.WriteLine("");
            } else {
                Trace.WriteLine("\t Data: empty array");
            }
        }

        /// <summary>
        /// Helper method to debug which values were transmitted across the wire. 
        /// </summary>
        /// <param name="pkgData"></param>
        public static void OutputVerificationData(SerializableFlashPkgData pkgData)
        {
            // The CRC is recomputed over the loaded data and compared against the CRC stored in
            // the package.
            UInt16 calcCRC = pkgData.Data.GenerateCRC16();
            bool sameDataTest = pkgData.Data.IsCRCValid(calcCRC);
            Trace.WriteLine("Verifification: sameDataTest=" + sameDataTest + " calcCRC=" + calcCRC + " fileCRC=" + pkgData.Data.PkgCRC);
        }
    }
}
