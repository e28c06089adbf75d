using System;
using System.Linq;
using System.Management;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Encapsulates the type of double input calibration status
    /// and source.
    /// </summary>
    public sealed class PCA3BSmartCalibDoubleInput
    {
        /// <summary>
        /// Class constructor creates an empty calibration date.
        /// </summary>
        public PCA3BSmartCalibDoubleInput() {
            // Starts with a default clock so that ToString and serialization can read CalibDate
            // before a real date is assigned.
            CalibDate = new RealTimeClock();
        }

        /// <summary>
        /// Class constructor sets the fields to the specified values.
        /// </summary>
        /// <param name="elec1GainValue"></param>
        /// <param name="elec1CrossGainValue"></param>
        /// <param name="elec2GainValue"></param>
        /// <param name="elec2CrossGainValue"></param>
        /// <param name="calibDate"></param>
        /// <param name="calibSource"></param>
        /// <param name="flagElec1OnlyCalib">Set to true to only perform the
        /// 1st setup of the two electrode needle sensor. Elec2 and cross sensitivies
        /// are unmodified.</param>
        public PCA3BSmartCalibDoubleInput(float elec1GainValue, float elec1CrossGainValue,
                                          float elec2GainValue, float elec2CrossGainValue, 
                                          RealTimeClock calibDate,
                                          PCA3_CalibrationSource calibSource,
                                          bool flagElec1OnlyCalib) {
            // Values are stored as given, with no range check; the calibDate instance is kept by
            // reference, not copied.
            Elec1GainValue = elec1GainValue;
            Elec1CrossGainValue = elec1CrossGainValue;
            Elec2GainValue = elec2GainValue;
            Elec2CrossGainValue = elec2CrossGainValue;
            CalibDate = calibDate;
            CalibSource = calibSource;
            FlagElec1OnlyCalib = flagElec1OnlyCalib;
        }

        public float Elec1GainValue { get; set; }
            
        public float Elec1CrossGainValue { get; set; }

        public float Elec2GainValue { get; set; }

        public float Elec2CrossGainValue { get; set; }

        public RealTimeClock CalibDate { get; set; }

        public PCA3_CalibrationSource CalibSource { get; set; }

        /// <summary>
        /// True to only perform the 1st setup of the two electrode needle sensor. Elec2 and cross 
        /// sensitivies are unmodified.
        /// </summary>
        public bool FlagElec1OnlyCalib { get; set; }

        #region Methods
        /// <summary>
        /// Returns the total size of the class in bytes.
        /// </summary>
        /// <returns></returns>
        public static int GetSize() {
            // Must match the bytes written by the PCA3BSmartCalibValueData double-input
            // constructor: 4 floats (16) + clock (8) + source byte (1) + flag byte (1) = 26 bytes.
            // The trailing 2 covers those last two single-byte fields.
            int totSize =
                sizeof(Single) + 
                sizeof(Single) + 
                sizeof(Single) + 
                sizeof(Single) + 
                RealTimeClock.GetSize() + 2;
            return totSize;
        }

        public override string ToString() {
            return string.Format(
                    "[Elec1GainValue({0:g}), Elec1CrossGainValue({1:g}), Elec2GainValue({2:g}), Elec2CrossGainValue({3:g}), CalibDate({4}), CalibSource({5}), FlagElec1OnlyCalib({6})]",
                    Elec1GainValue, Elec1CrossGainValue, Elec2GainValue, Elec2CrossGainValue, CalibDate.ToString(), CalibSource.ToString(),
                    FlagElec1OnlyCalib.ToString());
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates electrode calibration data common for all electrode types.
    /// </summary>
    public sealed class PCA3BSmartElecCalibCommon
    {
        /// <summary>
        /// Class constructor creates an empty calibration date.
        /// </summary>
        public PCA3BSmartElecCalibCommon() {
            // Default clock keeps CalibDate non-null for ToString and serialization.
            CalibDate = new RealTimeClock();
        }

        /// <summary>
        /// Class constructor sets the member fields to the specified values.
        /// </summary>
        /// <param name="gainValue"></param>
        /// <param name="calibDate"></param>
        public PCA3BSmartElecCalibCommon(float gainValue,
                                         RealTimeClock calibDate) {
            GainValue = gainValue;
            CalibDate = calibDate;
        }

        public float GainValue { get; set; }

        public RealTimeClock CalibDate { get; set; }

        #region Methods

        /// <summary>
        /// 8 clock bytes + 4 gain bytes = 12 bytes, matching the common-data layout in
        /// PCA3BSmartElecCalibValueData.
        /// </summary>
        public static int GetSize() {
            return
                RealTimeClock.GetSize() +
                sizeof(float);
        }

        public override string ToString() {
            return string.Format("[GainValue({0:g}), CalibDate({1}), ]",
                           GainValue, CalibDate.ToString());
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates electrode calibration data for internal 
    /// temperature sensors.
    /// </summary>
    public sealed class PCA3BSmartElecCalibTemp
    {
        /// <summary>
        /// Class constructor creates empty common calibration data.
        /// </summary>
        public PCA3BSmartElecCalibTemp() {
            // CommonData is always created here because the deserializer assigns into CommonData's
            // members rather than replacing it.
            CommonData = new PCA3BSmartElecCalibCommon();
        }

        /// <summary>
        /// Class constructor sets the member fields to the specified values.
        /// </summary>
        /// <param name="gainValue"></param>
        /// <param name="calibDate"></param>
        public PCA3BSmartElecCalibTemp(float gainValue,
                                       RealTimeClock calibDate,
                                       float gain2Value,
                                       Int16 adcOffsetValue) {
            // A fresh common block is built instead of taking one in, so this instance never
            // shares CommonData with the caller.
            CommonData = new PCA3BSmartElecCalibCommon();
            CommonData.GainValue = gainValue;
            CommonData.CalibDate = calibDate;
            Gain2Value = gain2Value;
            AdcOffsetValue = adcOffsetValue;
        }

        public PCA3BSmartElecCalibCommon CommonData { get; set; }

        public float Gain2Value { get; set; }

        public Int16 AdcOffsetValue { get; set; }

        #region Methods
        /// <summary>
        /// 12 common bytes + 4 for Gain2Value + 2 for AdcOffsetValue = 18 bytes, the largest
        /// electrode layout.
        /// </summary>
        public static int GetSize() {
            return PCA3BSmartElecCalibCommon.GetSize() + 
                sizeof(float) + sizeof(Int16);
        }


        public override string ToString() {
            return string.Format("[CommonData.GainValue({0:g}), CommonData.CalibDate({1}), Gain2Value({2:g}), AdcOffsetValue({3:d}), ]",
                           CommonData.GainValue, CommonData.CalibDate.ToString(), Gain2Value, AdcOffsetValue);
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates electrode calibration data for electrode types
    /// with two independent gain settings: 1) electrodes with a dual channel
    /// amplifier and 2) needle electrodes.
    /// </summary>
    public sealed class PCA3BSmartElecCalibDoubleInput
    {
        /// <summary>
        /// Class constructor creates an empty calibration date.
        /// </summary>
        public PCA3BSmartElecCalibDoubleInput() {
            // Default clock keeps CalibDate non-null for ToString and serialization.
            CalibDate = new RealTimeClock();
        }

        /// <summary>
        /// Class constructor sets the member fields to the specified values.
        /// </summary>
        /// <param name="gain1Value"></param>
        /// <param name="gain2Value"></param>
        /// <param name="calibDate"></param>
        public PCA3BSmartElecCalibDoubleInput(float gain1Value,
                                              float gain2Value,
                                              RealTimeClock calibDate) {
            Gain1Value = gain1Value;
            Gain2Value = gain2Value;
            CalibDate = calibDate;
        }

        public float Gain1Value { get; set; }

        public float Gain2Value { get; set; }

        public RealTimeClock CalibDate { get; set; }

        #region Methods
        /// <summary>
        /// 8 clock bytes + two 4-byte gains = 16 bytes.
        /// </summary>
        public static int GetSize() {
            return RealTimeClock.GetSize() + (2 * sizeof(float));
        }

        public override string ToString() {
            return string.Format("[Gain1Value({0:g}), Gain2Value({1:g}), CalibDate({2}), ]",
                           Gain1Value, Gain2Value, CalibDate.ToString());
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates electrode calibration data for electrode types
    /// with a single independent gain setting.
    /// </summary>
    public sealed class PCA3BSmartCalibSingleInput
    {
        /// <summary>
        /// Class constructor creates an empty calibration date.
        /// </summary>
        public PCA3BSmartCalibSingleInput() {
            // Default clock keeps CalibDate non-null for ToString and serialization.
            CalibDate = new RealTimeClock();
        }

        /// <summary>
        /// Class constructor sets the fields to the values specified..
        /// </summary>
        /// <param name="gainValue"></param>
        /// <param name="calibDate"></param>
        /// <param name="calibSource"></param>
        public PCA3BSmartCalibSingleInput(float gainValue,
                                          RealTimeClock calibDate,
                                          PCA3_CalibrationSource calibSource)
        {
            GainValue = gainValue;
            CalibDate = calibDate;
            CalibSource = calibSource;
        }

        public float GainValue { get; set; }

        public RealTimeClock CalibDate { get; set; }

        public PCA3_CalibrationSource CalibSource { get; set; }

        #region Methods
 
        /// <summary>
        /// 4 gain bytes + 8 clock bytes + 1 source byte = 13 bytes. The source is narrowed to one
        /// byte when serialized, so enum values above 255 cannot round-trip.
        /// </summary>
        public static int GetSize() {
            return RealTimeClock.GetSize() + sizeof(float) + 1;
        }

        public override string ToString() {
            return string.Format("[GainValue({0:g}), CalibDate({1}), CalibSource({2})]",
                                  GainValue, CalibDate.ToString(), CalibSource.ToString());
        }
        #endregion
    }


    /// <summary>
    /// A byte data buffer is used to hold the calibration/status value.  It is the maximum
    /// size, currently the double input class.  The parent class can construct and validate
    /// the data buffer contents.  The target DFX is responsible to append a CheckSum to the
    /// data buffer before transmission.
    /// </summary>
    public sealed class PCA3BSmartCalibValueData
    {
        /// <summary>
        /// XmlSerializer requires a default constructor
        /// </summary>
        public PCA3BSmartCalibValueData() {
            // The buffer is sized for the larger of the two layouts (26 bytes), so either To...
            // method can read it without running off the end.
            CalibData = new byte[GetMaxSize()];
        }

        /// <summary>
        /// Serialize the single input request data in this class (value and time/date).
        /// </summary>
        /// <param name="calibData"></param>
        public PCA3BSmartCalibValueData(PCA3BSmartCalibSingleInput calibData) {
            // Layout: gain (4), clock (8), source (1); bytes 13 to 25 stay zero. The field order
            // here must match ToPCA3BSmartCalibSingleInput.
            CalibData = new byte[GetMaxSize()];

            // The MemoryStream wraps the fixed array, so writes fill CalibData in place and cannot
            // grow it.
            using (MemoryStream strMem = new MemoryStream(CalibData))
            using (BinaryWriter binWriter = new BinaryWriter(strMem)) {
                binWriter.Write(calibData.GainValue);
                // Clock fields go out in second, minute, hour, day-of-week, day-of-month, month,
                // year order, which is the order RealTimeClock(byte[]) reads back. The year is a
                // little-endian ushort, for example 2014 becomes 0xDE 0x07.
                binWriter.Write(calibData.CalibDate.RtcSecond);
                binWriter.Write(calibData.CalibDate.RtcMinute);
                binWriter.Write(calibData.CalibDate.RtcHour);
                binWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                binWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                binWriter.Write(calibData.CalibDate.RtcMonth);
                binWriter.Write(calibData.CalibDate.RtcYear);
                binWriter.Write((byte)calibData.CalibSource);
            }
        }

        /// <summary>
        /// Serialize the double input request data in this class (value and time/date).
        /// </summary>
        /// <param name="calibData"></param>
        public PCA3BSmartCalibValueData(PCA3BSmartCalibDoubleInput calibData) {
            // Layout: four floats (16), clock (8), source (1), flag (1) = 26 bytes, which fills
            // the buffer exactly. The order must match ToPCA3BSmartCalibDoubleInput.
            CalibData = new byte[GetMaxSize()];

            using (MemoryStream strMem = new MemoryStream(CalibData))
            using (BinaryWriter binWriter = new BinaryWriter(strMem)) {
                binWriter.Write(calibData.Elec1GainValue);
                binWriter.Write(calibData.Elec1CrossGainValue);
                binWriter.Write(calibData.Elec2GainValue);
                binWriter.Write(calibData.Elec2CrossGainValue);
                binWriter.Write(calibData.CalibDate.RtcSecond);
                binWriter.Write(calibData.CalibDate.RtcMinute);
                binWriter.Write(calibData.CalibDate.RtcHour);
                binWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                binWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                binWriter.Write(calibData.CalibDate.RtcMonth);
                binWriter.Write(calibData.CalibDate.RtcYear);
                binWriter.Write((byte)calibData.CalibSource);
                // BinaryWriter writes a bool as a single byte, 1 or 0.
                binWriter.Write(calibData.FlagElec1OnlyCalib);
            }
        }

        /// <summary>
        /// Returns the serialized calibration value as an array of bytes.
        /// </summary>
        public byte[] CalibData { get; set; }

 
        #region Methods
        /// <summary>
        /// Helper method to return the maxium size of the device
        /// calibration value request class.
        /// </summary>
        /// <returns></returns>
        public static int GetMaxSize() {
            // Max(13, 26) = 26. Any change to either layout's GetSize changes the size of every
            // buffer built here.
            return Math.Max(PCA3BSmartCalibSingleInput.GetSize(),
                            PCA3BSmartCalibDoubleInput.GetSize()); 
        }

        /// <summary>
        /// Deserialize the byte array to a single input class instance. 
        /// </summary>
        /// <returns></returns>
        public PCA3BSmartCalibSingleInput ToPCA3BSmartCalibSingleInput() {
            PCA3BSmartCalibSingleInput calibData = new PCA3BSmartCalibSingleInput();

            // Reads the single-input layout whatever was actually written. A buffer built from
            // double-input data decodes Elec1GainValue as the gain and the following floats as
            // clock bytes.
            using (MemoryStream streamCalibData = new MemoryStream(CalibData))
            using (BinaryReader streamReader = new BinaryReader(streamCalibData)) {
                calibData.GainValue = streamReader.ReadSingle();

                // Exactly 8 bytes are handed to the clock parser. ReadBytes returns fewer only if
                // the buffer is shorter than the layout, and the clock constructor then throws
                // EndOfStreamException.
                byte[] rtcData = streamReader.ReadBytes(RealTimeClock.GetSize());
                calibData.CalibDate = new RealTimeClock(rtcData);

                // The byte is cast straight to the enum with no check, so unknown codes come
                // through as undefined enum values.
                calibData.CalibSource = (PCA3_CalibrationSource)streamReader.ReadByte();
            }

            return calibData;
        }

        /// <summary>
        /// Deserialize the byte array to a double input class instance. 
        /// </summary>
        /// <returns></returns>
        public PCA3BSmartCalibDoubleInput ToPCA3BSmartCalibDoubleInput() {
            PCA3BSmartCalibDoubleInput calibData = new PCA3BSmartCalibDoubleInput();

            using (MemoryStream streamCalibData = new MemoryStream(CalibData))
            using (BinaryReader streamReader = new BinaryReader(streamCalibData)) {
                calibData.Elec1GainValue = streamReader.ReadSingle();
                calibData.Elec1CrossGainValue = streamReader.ReadSingle();
                calibData.Elec2GainValue = streamReader.ReadSingle();
                calibData.Elec2CrossGainValue = streamReader.ReadSingle();

                byte[] rtcData = streamReader.ReadBytes(RealTimeClock.GetSize());
                calibData.CalibDate = new RealTimeClock(rtcData);

                calibData.CalibSource = (PCA3_CalibrationSource)streamReader.ReadByte();
                // ReadBoolean treats any nonzero byte as true.
                calibData.FlagElec1OnlyCalib = streamReader.ReadBoolean();
            }

            return calibData;
        }
        #endregion
    }
 

    /// <summary>
    /// A byte data buffer is used to hold the calibration/status value.  It is the maximum
    /// size, currently the double input class.  The parent class can construct and validate
    /// the data buffer contents.  The target DFX is responsible to append a CheckSum to the
    /// data buffer before transmission.
    /// </summary>
    public sealed class PCA3BSmartElecCalibValueData
    {
        /// <summary>
        ///  Constructor is required by XmlSerializer class.
        /// </summary>
        public PCA3BSmartElecCalibValueData() {
            // The buffer is sized for the largest electrode layout (18 bytes).
            CalibData = new byte[GetMaxSize()];
        }

        /// <summary>
        /// Serialize the common data in this class (value and time/date).
        /// </summary>
        /// <param name="calibData"></param>
        public PCA3BSmartElecCalibValueData(PCA3BSmartElecCalibCommon calibData) {
            // Layout: gain (4), clock (8); the remaining 6 bytes stay zero. This must match
            // ToPCA3BSmartElecCalibCommon.
            CalibData = new byte[GetMaxSize()];

            using (MemoryStream strMem = new MemoryStream(CalibData))
            using (BinaryWriter binWriter = new BinaryWriter(strMem)) {
                binWriter.Write(calibData.GainValue);
                binWriter.Write(calibData.CalibDate.RtcSecond);
                binWriter.Write(calibData.CalibDate.RtcMinute);
                binWriter.Write(calibData.CalibDate.RtcHour);
                binWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                binWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                binWriter.Write(calibData.CalibDate.RtcMonth);
                binWriter.Write(calibData.CalibDate.RtcYear);
            }
        }
  
        /// <summary>
        /// Serialize the internal temperture data in this class (gain/offset
        /// values and time/date).
        /// </summary>
        /// <param name="calibData"></param>
        public PCA3BSmartElecCalibValueData(PCA3BSmartElecCalibTemp calibData) {
            // Layout: gain (4), clock (8), Gain2Value (4), AdcOffsetValue (2) = 18 bytes. The
            // first 12 bytes match the common layout, so ToPCA3BSmartElecCalibCommon can also read
            // this buffer.
            CalibData = new byte[GetMaxSize()];

            using (MemoryStream strMem = new MemoryStream(CalibData))
            using (BinaryWriter binWriter = new BinaryWriter(strMem)) {
                binWriter.Write(calibData.CommonData.GainValue);
                binWriter.Write(calibData.CommonData.CalibDate.RtcSecond);
                binWriter.Write(calibData.CommonData.CalibDate.RtcMinute);
                binWriter.Write(calibData.CommonData.CalibDate.RtcHour);
                binWriter.Write(calibData.CommonData.CalibDate.RtcDayOfWeek);
                binWriter.Write(calibData.CommonData.CalibDate.RtcDayOfMonth);
                binWriter.Write(calibData.CommonData.CalibDate.RtcMonth);
                binWriter.Write(calibData.CommonData.CalibDate.RtcYear);
                binWriter.Write(calibData.Gain2Value);
                binWriter.Write(calibData.AdcOffsetValue); 
            }
        }

        /// <summary>
        /// Serialize the electrode data with two independent gain settings
        /// in this class (gain/offset values and time/date).
        /// </summary>
        /// <param name="calibData"></param>
        public PCA3BSmartElecCalibValueData(PCA3BSmartElecCalibDoubleInput calibData) {
            // Layout: Gain1 (4), Gain2 (4), clock (8) = 16 bytes. Both gains come before the
            // clock, unlike the common and temperature layouts, so this buffer must not be decoded
            // as common data.
            CalibData = new byte[GetMaxSize()];

            using (MemoryStream strMem = new MemoryStream(CalibData))
            using (BinaryWriter binWriter = new BinaryWriter(strMem)) {
                binWriter.Write(calibData.Gain1Value);
                binWriter.Write(calibData.Gain2Value);
                binWriter.Write(calibData.CalibDate.RtcSecond);
                binWriter.Write(calibData.CalibDate.RtcMinute);
                binWriter.Write(calibData.CalibDate.RtcHour);
                binWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                binWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                binWriter.Write(calibData.CalibDate.RtcMonth);
                binWriter.Write(calibData.CalibDate.RtcYear);
            }
        }

        /// <summary>
        /// Returns the serialized electrode calibration value as an array of bytes.
        /// </summary>
        public byte[] CalibData { get; set; }

        #region Methods
        /// <summary>
        /// Helper method to return the maximum size of the class.
        /// </summary>
        /// <returns></returns>
        public static int GetMaxSize() {
            // Max(16, Max(18, 12)) = 18 bytes.
            return Math.Max(PCA3BSmartElecCalibDoubleInput.GetSize(),
                            Math.Max(PCA3BSmartElecCalibTemp.GetSize(),
                                     PCA3BSmartElecCalibCommon.GetSize())); 
        }

        /// <summary>
        /// Deserialize the current structure into PCA3BSmartElecCalibCommon class.
        /// </summary>
        /// <returns></returns>
        public PCA3BSmartElecCalibCommon ToPCA3BSmartElecCalibCommon() {
            PCA3BSmartElecCalibCommon calibData = new PCA3BSmartElecCalibCommon();

            using (MemoryStream streamCalibData = new MemoryStream(CalibData))
            using (BinaryReader streamReader = new BinaryReader(streamCalibData)) {
                calibData.GainValue = streamReader.ReadSingle();

                byte[] rtcData = streamReader.ReadBytes(RealTimeClock.GetSize());
                calibData.CalibDate = new RealTimeClock(rtcData);
            }

            return calibData;
        }

        /// <summary>
        /// Deserializes the current structure into PCA3BSmartElecCalibTemp instance.
        /// </summary>
        /// <returns></returns>
        public PCA3BSmartElecCalibTemp ToPCA3BSmartElecCalibTemp() {
            PCA3BSmartElecCalibTemp calibData = new PCA3BSmartElecCalibTemp();

            using (MemoryStream streamCalibData = new MemoryStream(CalibData))
            using (BinaryReader streamReader = new BinaryReader(streamCalibData)) {
                // Writes into the CommonData instance that the default constructor created.
                calibData.CommonData.GainValue = streamReader.ReadSingle();

                byte[] rtcData = streamReader.ReadBytes(RealTimeClock.GetSize());
                calibData.CommonData.CalibDate = new RealTimeClock(rtcData);

                calibData.Gain2Value = streamReader.ReadSingle();
                calibData.AdcOffsetValue = streamReader.ReadInt16();
            }

            return calibData;
        }

        /// <summary>
        /// Deserializes the current structure into PCA3BSmartElecCalibDoubleInput instance.
        /// </summary>
        /// <returns></returns>
        public PCA3BSmartElecCalibDoubleInput ToPCA3BSmartElecCalibDoubleInput() {
            PCA3BSmartElecCalibDoubleInput calibData = new PCA3BSmartElecCalibDoubleInput();

            using (MemoryStream streamCalibData = new MemoryStream(CalibData))
            using (BinaryReader streamReader = new BinaryReader(streamCalibData)) {
                calibData.Gain1Value = streamReader.ReadSingle();
                calibData.Gain2Value = streamReader.ReadSingle();

                byte[] rtcData = streamReader.ReadBytes(RealTimeClock.GetSize());
                calibData.CalibDate = new RealTimeClock(rtcData);
            }

            return calibData;
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates the PCA3B sensor data
    /// </summary>
    public class PCA3BSmartSensorData
    {

        #region Properties
        /// <summary>
        /// These are plain data holders. Nothing here checks that NumberOfSensors matches the
        /// length of SensorData.
        /// </summary>
        public bool FlagSensorEnumeration { get; set; }

        public byte NumberOfSensors { get; set; }

        public PCA3BSmartSensorItems[] SensorData { get; set; }
        #endregion

        /// <summary>
        /// Appends all the sensor member field values as a single string.
        /// </summary>
        /// <returns></returns>
        public string FormatContents() {
            string buildMsg = string.Empty;

            buildMsg += string.Format(" FlagSensorEnumeration={0}", FlagSensorEnumeration);
            buildMsg += string.Format(" NumberOfSensors={0:d} or 0x{0:x}", NumberOfSensors);
            buildMsg += "\n";
            // Items are listed only for counts of 0 to 9; larger counts print the header line
            // alone. When listing, SensorData must hold at least NumberOfSensors entries.
            if (NumberOfSensors < 10) {
                for (int ix = 0; ix < NumberOfSensors; ix++) {
                    buildMsg += string.Format(" PCA3BSmartSensorItems[{0:d}]:\n\t", ix);
                    buildMsg += SensorData[ix].FormatContents();
                    buildMsg += "\n";
                }       
            }

            return buildMsg;
        }
    }

    /// <summary>
    /// Encapsulates the detail of the individual sensor entries
    /// </summary>
    public class PCA3BSmartSensorItems
    {
        public PCA3BSmartSensorItems() {
            // -1 and DateTime.MinValue act as "not set" markers until real sensor data fills the
            // entry.
            SensorNum = -1;
            SensorName = String.Empty;
            CalibDate = DateTime.MinValue;
            CalibStatus = CalibrationStatus.MCS_UNKNOWN;
            CalibSource = PCA3_CalibrationSource.CS_Unknown;
            FlagBsmart14Char = false;
        }

        #region Properties
        public int SensorNum { get; set; }

        public string SensorName { get; set; }

        public DateTime CalibDate { get; set; }

        public CalibrationStatus CalibStatus { get; set; }

        public PCA3_CalibrationSource CalibSource { get; set; }

        public bool FlagBsmart14Char { get; set; }
        #endregion

        /// <summary>
        /// Appends all the individual member field values as a single string.
        /// </summary>
        /// <returns></returns>
        public string FormatContents() {
            string buildMsg = string.Empty;

            buildMsg += string.Format(" SensorNum={0:d}", SensorNum);
            buildMsg += string.Format(" SensorName={0}", SensorName);
            buildMsg += string.Format(" CalibDate={0}", CalibDate.ToString());
            buildMsg += string.Format(" CalibStatus={0}", CalibStatus.ToString());
            buildMsg += string.Format(" CalibSource={0}", CalibSource.ToString());
            buildMsg += string.Format(" FlagBsmart14Char={0}", FlagBsmart14Char.ToString());

            return buildMsg;
        }
    }
}
