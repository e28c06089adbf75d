/*
 * Splits one serialized byte into two nibbles: the high four bits give Duration and the low four
 * give Interval.
 */
namespace Discovery
{
    public sealed class SerializableCombAvgTime : SerializableByte
    {
        public SerializableCombAvgTime()
            : base()
        {

        }

        public CombAvgDuration Duration { get { return (CombAvgDuration)((this.Data >> 4) & 0x0f); } }
        public CombAvgInterval Interval { get { return (CombAvgInterval)(this.Data & 0x0f); } }
    }
}
