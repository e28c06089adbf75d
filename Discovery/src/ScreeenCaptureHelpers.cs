using System;
using System.Linq;
using System.Drawing;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Encapsulates helper methods to convert a byte array into a bitmap.
    /// </summary>
    public class ScreeenCaptureHelpers {
        public ScreeenCaptureHelpers() {
        }

        /// <summary>
        /// Create a bitmap from the raw data defined inside DataChunk.  The
        /// level of bit depth and pixel height/width is determined by the
        /// distributed device.
        /// </summary>
        /// <param name="bitmapData"></param>
        /// <param name="screenBitmap"></param>
        /// <returns></returns>
        public static int CreateBitmapFromDataChunk(DataChunk bitmapData, ref Bitmap screenBitmap) {
            // Returns 0 on success, 1 when the chunk array is null, 2 when the stream ends early.
            // Other exceptions, such as ArgumentException for bytes that are not a valid image,
            // reach the caller.
            int errCode = 0;

            // Use the ctor(Stream) instead of ctor(byte[]) because it
            // seems more robust.
            try {
                // The bitmap reads its stream for as long as it lives, so the stream is left open.
                MemoryStream strMem = new MemoryStream(bitmapData.DataChunkArray);
                // The image format and size come from the encoded bytes themselves, not from
                // any parameter here.
                screenBitmap = new Bitmap(strMem);
            } catch (ArgumentNullException) {
                errCode = 1;
            } catch (EndOfStreamException) {
                errCode = 2;
            }

            return errCode;
        }
    }
}
