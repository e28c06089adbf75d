/*
 * Reads the bits upward from bit pos and advances pos past them; for example, data 0xF0 with pos 4
 * and bits 4 yields 15 and leaves pos at 8.
 */
namespace Discovery
{
    public static class PayloadHelper
    {
        public static ulong GetBitfieldValue(ulong data, ref int pos, int bits)
        {
            long val = ((long)(data >> pos) & (((long)1 << bits) - 1));
            pos += bits;
            return (ulong)val;
        }
    }
}
