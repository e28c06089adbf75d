using System.Diagnostics; // For debug output

namespace Discovery
{
    /// <summary>
    /// Encapsulates helper methods to verify the correct handling of 
    /// serializable testing.
    /// </summary>
    public class SerializableTesting
    {
        /// <summary>
        /// Helper method to debug which values were transmitted across the wire.
        /// </summary>
        /// <param name="bytAry"></param>
        public static void OutputSerializableByteArray(SerializableByteArray bytAry)
        {
            // Each byte is traced on its own line in decimal (three digits) and hex, so long
            // arrays produce long output.
            Trace.WriteLine("SerializableByteArray: Length=" + bytAry.Data.Length + " Data:");
            for (int ix = 0; ix < bytAry.Data.Length; ix++)
            {
                string hexString = string.Format("{0:d3} 0x{0:x}", bytAry.Data[ix]);
                Trace.WriteLine("\t " + hexString);
            }
        }

        /// <summary>
        /// Helper method to debug which values were transmitted across the wire. 
        /// </summary>
        /// <param name="strAry"></param>
        public static void OutputSerializableByteCntZeroTermStringArray(SerializableByteCntZeroTermStringArray strAry)
        {
            Trace.WriteLine("SerializableByteCntZeroTermStringArray: Length=" + strAry.Data.Length + " Data:");
            for (int ix = 0; ix < strAry.Data.Length; ix++)
            {
                // The quotes make empty strings and leading or trailing spaces visible in the
                // trace.
                Trace.WriteLine("\t '" + strAry.Data[ix] + "'");
            }
        }
    }
}
