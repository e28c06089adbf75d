using System;

namespace Discovery
{
    /// <summary>
    /// Available combustion averaging durations.
    /// </summary>
        public sealed class CombAvgDuration : EnumString<CombAvgDuration>
    {
        /// <summary>
        /// 60 seconds.
        /// </summary>
        public static readonly CombAvgDuration DURATION_1_MINUTE = new CombAvgDuration(0, 1);

        /// <summary>
        /// 120 seconds.
        /// </summary>
        public static readonly CombAvgDuration DURATION_2_MINUTE = new CombAvgDuration(1, 2);

        /// <summary>
        /// 5 minutes.
        /// </summary>
        public static readonly CombAvgDuration DURATION_5_MINUTE = new CombAvgDuration(2, 5);

        /// <summary>
        /// 10 minutes.
        /// </summary>
        public static readonly CombAvgDuration DURATION_10_MINUTE = new CombAvgDuration(3, 10);

        /// <summary>
        /// 15 minutes.
        /// </summary>
        public static readonly CombAvgDuration DURATION_15_MINUTE = new CombAvgDuration(4, 15);

        /// <summary>
        /// 20 minutes.
        /// </summary>
        public static readonly CombAvgDuration DURATION_20_MINUTE = new CombAvgDuration(5, 20);

        /// <summary>
        /// 30 minutes.
        /// </summary>
        public static readonly CombAvgDuration DURATION_30_MINUTE = new CombAvgDuration(6, 30);

        /// <summary>
        /// 60 minutes.
        /// </summary>
        public static readonly CombAvgDuration DURATION_60_MINUTE = new CombAvgDuration(7, 60);

        /// <summary>
        /// The name is TimeSpan text, so 1 minute becomes "00:01:00" and 60 minutes becomes
        /// "01:00:00"; FromString must use that form.
        /// </summary>
        private CombAvgDuration(int value, int minutes)
            : base(value, TimeSpan.FromMinutes(minutes).ToString())
        {
        }

        /// <summary>
        /// Casts an integer to a particular average duration.
        /// </summary>
        /// <param name="value">Indexer into averaging duration array.</param>
        /// <returns>The enumerated averaging duration.</returns>
        public static explicit operator CombAvgDuration(int value)
        {
            // This casts the index 0 to 7, not the minutes, so (CombAvgDuration)2 is the 5-minute
            // entry.
            return EnumString<CombAvgDuration>.FromValue(value);
        }
    }

    /// <summary>
    /// Available combustion averaging intervals.
    /// </summary>
    public sealed class CombAvgInterval : EnumString<CombAvgInterval>
    {
        /// <summary>
        /// One second.
        /// </summary>
        public static readonly CombAvgInterval INTERVAL_1_SECOND = new CombAvgInterval(0, 1);

        /// <summary>
        /// Ten seconds.
        /// </summary>
        public static readonly CombAvgInterval INTERVAL_10_SECOND = new CombAvgInterval(1, 10);

        /// <summary>
        /// 30 seconds.
        /// </summary>
        public static readonly CombAvgInterval INTERVAL_30_SECOND = new CombAvgInterval(2, 30);

        /// <summary>
        /// 60 seconds.
        /// </summary>
        public static readonly CombAvgInterval INTERVAL_60_SECOND = new CombAvgInterval(3, 60);

        /// <summary>
        /// For example 30 seconds is named "00:00:30"; the value is the index 0 to 3.
        /// </summary>
        private CombAvgInterval(int value, int seconds)
            : base(value, TimeSpan.FromSeconds(seconds).ToString())
        {
        }

        /// <summary>
        /// Casts an integer to a particular average interval.
        /// </summary>
        /// <param name="value">Indexer into averaging interval array.</param>
        /// <returns>The enumerated averaging interval.</returns>
        public static explicit operator CombAvgInterval(int value)
        {
            // Casts the index, so (CombAvgInterval)3 is the 60-second entry, and any value outside
            // 0 to 3 throws.
            return EnumString<CombAvgInterval>.FromValue(value);
        }
    }
}
