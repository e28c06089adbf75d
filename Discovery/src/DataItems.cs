/*
 * Holds an instrument clock value and user logo data. RealTimeClock keeps the date and time as
 * single bytes plus a 16-bit year. It can be built from a DateTime, from separate integers, or
 * from an 8-byte packed stream, and it converts back to a DateTime or to whole seconds since 1970.
 * UserLogoData pairs a UserLogoHeader, which holds width and height, with a raw byte buffer. No
 * constructor checks its values against the limits.
 */
using System;
using System.IO;
using log4net;

namespace Discovery
{
    /// <summary>
    /// Encapsulates a Real Time Clock data structure.
    /// </summary>
    public sealed class RealTimeClock
    {
        /// <summary>
        /// Only GetDateTime writes to this logger, and only when the stored fields do not form a
        /// valid date.
        /// </summary>
        private static readonly log4net.ILog _log =
                        log4net.LogManager.GetLogger(typeof(RealTimeClock));

        public RealTimeClock() {
        }

        /// <summary>
        /// Explicit constructor
        /// </summary>
        /// <param name="sysTime"></param>
        public RealTimeClock(DateTime sysTime)
        {
            RtcYear = (ushort)sysTime.Year;
            RtcMonth = (byte)sysTime.Month;
            RtcDayOfMonth = (byte)sysTime.Day;
            RtcHour = (byte)sysTime.Hour;
            RtcMinute = (byte)sysTime.Minute;
            RtcSecond = (byte)sysTime.Second;
            // The DayOfWeek enum maps Sunday to 0 through Saturday to 6, so those are the only
            // values this constructor stores.
            RtcDayOfWeek = (byte)sysTime.DayOfWeek;
        }

        /// <summary>
        /// The day-of-week is not used by the DfxModelPca instrument.
        /// </summary>
        /// <param name="sysYear"></param>
        /// <param name="sysMonth"></param>
        /// <param name="sysDayOfMonth"></param>
        /// <param name="sysHour"></param>
        /// <param name="sysMinute"></param>
        /// <param name="sysSecond"></param>
        public RealTimeClock(int sysYear, int sysMonth, int sysDayOfMonth,
                             int sysHour, int sysMinute, int sysSecond)
        {
            // These casts keep only the low bits and check no range, so a sysMonth of 257 is
            // stored as 1.
            RtcYear = (ushort)sysYear;
            RtcMonth = (byte)sysMonth;
            RtcDayOfMonth = (byte)sysDayOfMonth;
            RtcHour = (byte)sysHour;
            RtcMinute = (byte)sysMinute;
            RtcSecond = (byte)sysSecond;
            // 0xFF marks the day of week as not supplied; GetDateTime and SecondsSinceEpoch never
            // read this field.
            RtcDayOfWeek = 0xFF;
        }

        /// <param name="sysYear"></param>
        /// <param name="sysMonth"></param>
        /// <param name="sysDayOfMonth"></param>
        /// <param name="sysHour"></param>
        /// <param name="sysMinute"></param>
        /// <param name="sysSecond"></param>
        /// <param name="sysDayOfWeek"></param>
        public RealTimeClock(int sysYear, int sysMonth, int sysDayOfMonth,
                             int sysHour, int sysMinute, int sysSecond, int sysDayOfWeek)
        {
            RtcYear = (ushort)sysYear;
            RtcMonth = (byte)sysMonth;
            RtcDayOfMonth = (byte)sysDayOfMonth;
            RtcHour = (byte)sysHour;
            RtcMinute = (byte)sysMinute;
            RtcSecond = (byte)sysSecond;
            RtcDayOfWeek = (byte)sysDayOfWeek;
        }

        /// <summary>
        /// Reads the fields in the same packed order the calibration serializers write: second,
        /// minute, hour, day of week, day of month, month, then the year as a little-endian ushort.
        /// For example, trailing bytes 0xE8 0x07 give year 2024. An array shorter than 8 bytes
        /// throws EndOfStreamException, and any bytes past 8 are ignored.
        /// </summary>
        public RealTimeClock(byte[] rtcStream) {
            using (MemoryStream streamCalibData = new MemoryStream(rtcStream))
            using (BinaryReader streamReader = new BinaryReader(streamCalibData)) {
                RtcSecond = streamReader.ReadByte();
                RtcMinute = streamReader.ReadByte();
                RtcHour = streamReader.ReadByte();
                RtcDayOfWeek = streamReader.ReadByte();
                RtcDayOfMonth = streamReader.ReadByte();
                RtcMonth = streamReader.ReadByte();
                RtcYear = streamReader.ReadUInt16();
            }
        }

        public byte RtcSecond { get; set; }

        public byte RtcMinute { get; set; }

        public byte RtcHour { get; set; }

        public byte RtcDayOfWeek { get; set; }

        public byte RtcDayOfMonth { get; set; }

        public byte RtcMonth { get; set; }

        public ushort RtcYear { get; set; }

        #region Methods

        /// <summary>
        /// 2 + 6 = 8 bytes, the exact count the byte[] constructor consumes; the calibration
        /// classes add this to their own sizes.
        /// </summary>
        public static int GetSize() {
            return (sizeof(ushort) + 6 * sizeof(byte));
        }

        /// <summary>
        /// Converts the RtcYear, RtcMonth, RtcDayOfMonth, RtcHour,
        /// RtcMinute, and RtcSecond fields to a DateTime instance.
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTime() {
            // The default constructor leaves every field zero, and month 0 is out of range, so an
            // empty clock logs a warning and returns MinValue.
            try {
                return new DateTime(RtcYear, RtcMonth, RtcDayOfMonth,
                                    RtcHour, RtcMinute, RtcSecond);
            } catch (System.ArgumentOutOfRangeException err) {
                _log.Warn("RTC could not be converted to DateTime. Using DateTime.MinValue instead.",err);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Converts a DateTime structure into seconds since the host epoch.
        /// </summary>
        /// <returns></returns>
        static public UInt32 SecondsSinceEpoch(DateTime theTime)
        {
            // The epoch has an unspecified kind, so no time-zone shift is applied to either value.
            DateTime epochTime = new DateTime(1970, 1, 1);
            Int64 ticksToEpoch = theTime.Ticks - epochTime.Ticks;

            // Integer division drops partial seconds, so 1970-01-01 00:01:30.9 gives 90.
            return (UInt32)(ticksToEpoch / TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Converts a RealTimeClock structure into seconds since the host
        /// instrument epoch.
        /// </summary>
        /// <returns></returns>
        static public UInt32 SecondsSinceEpoch(RealTimeClock rtcTime)
        {
            // Unlike GetDateTime, nothing catches here, so invalid fields throw
            // ArgumentOutOfRangeException to the caller.
            return SecondsSinceEpoch(new DateTime(rtcTime.RtcYear, rtcTime.RtcMonth,
                                                  rtcTime.RtcDayOfMonth, rtcTime.RtcHour,
                                                  rtcTime.RtcMinute, rtcTime.RtcSecond));
        }

        public override string ToString() {
            return string.Format("[RtcYear({0:d}), RtcMonth({1:d}), RtcDayOfMonth({2:d}), RtcHour({3:d}), RtcMinute({4:d}), RtcSecond({5:d}), RtcDayOfWeek({6:d})]",
                           RtcYear, RtcMonth, RtcDayOfMonth, RtcHour, RtcMinute, RtcSecond, RtcDayOfWeek);
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates any user logo data item.
    /// </summary>
    public sealed class UserLogoData {
        /// <summary>
        /// Equals MAX_LOGO_WIDTH times MAX_LOGO_HEIGHT divided by 8: 384 × 192 / 8 = 9216 bytes at
        /// one bit per pixel.
        /// </summary>
        public const ushort MAX_LOGO_BYTES = 9216;

        public UserLogoData() {
            UserLogoDim = new UserLogoHeader();
            UserLogoArray = new Byte [MAX_LOGO_BYTES];
        }

        /// <summary>
        /// The buffer stays at the maximum size whatever dimensions are given, and nothing checks
        /// that they fit.
        /// </summary>
        public UserLogoData(UInt16 actualWidth, UInt16 actualHeight) {
            UserLogoDim = new UserLogoHeader(actualWidth, actualHeight);
            UserLogoArray = new Byte[MAX_LOGO_BYTES];
        }

        /// <summary>
        /// The header is fixed at 1 × 1 while the buffer takes the given length; a negative
        /// sizeLogo makes the array allocation throw.
        /// </summary>
        public UserLogoData(int sizeLogo) {
            UserLogoDim = new UserLogoHeader(1, 1);
            UserLogoArray = new Byte[sizeLogo];
        }

        public UserLogoHeader UserLogoDim { get; set; }

        /// <summary>
        /// Raw array of 1bpp bytes containing image to reside in tab on display.
        /// </summary>
        public byte[] UserLogoArray { get; set; }

        #region Methods
        /// <summary>
        /// Throws NullReferenceException if either property has been set to null.
        /// </summary>
        public override string ToString() {
            return string.Format("UserLogoDim({0}) UserLogoArray.Length({1:d})",
                                  UserLogoDim.ToString(), UserLogoArray.Length);
        }
        #endregion
    }

    /// <summary>
    /// Encapsulates the dimensions of any user logo data.
    /// </summary>
    public class UserLogoHeader
    {
        public const UInt16 MAX_LOGO_WIDTH = 384;
        public const UInt16 MAX_LOGO_HEIGHT = 192;

        /// <summary>
        /// Public fields rather than properties; callers may write them directly, and the limits
        /// below are not applied.
        /// </summary>
        public UInt16 ActualWidth;
        public UInt16 ActualHeight;

        /// <summary>
        /// The parameterless form assumes a full-size logo.
        /// </summary>
        public UserLogoHeader() {
            ActualWidth = MAX_LOGO_WIDTH;
            ActualHeight = MAX_LOGO_HEIGHT;
        }

        public UserLogoHeader(UInt16 actualWidth, UInt16 actualHeight) {
            ActualWidth = actualWidth;
            ActualHeight = actualHeight;
        }
        public override string ToString() {
            return string.Format("[ActualWidth({0:d}), ActualHeight({1:d})]",
                                  ActualWidth, ActualHeight);
        }
    }
}
