/*
 * Converts between image files, Bitmaps and a packed logo buffer that holds one bit per pixel.
 * GetBitmapFromLogoFile loads a file, checks its size and can threshold it to black and white.
 * CreateLogoFromBitmap then packs the image, and CreateBitmapFromLogo unpacks a buffer back into
 * an image. The pixel setter and getter share one bit layout, so they must change together.
 */
using System;
using System.IO;
using System.Drawing;

namespace Discovery
{
    public class UserLogoHelpers
    {
        public static int GetBitmapFromLogoFile(string filePath, bool cvtToBW, ref Bitmap logoBitmap)
        {
            // Status codes: 0 means loaded and within limits, 1 means the file is missing, 2 means
            // the extension is not in the list, and 3 means the image exceeds the maximum logo
            // size.
            int status = 0;
            if (File.Exists(filePath))
            {
                // The extension is compared without its dot and without regard to case, so
                // Logo.PNG passes while .jpeg or .gif return status 2.
                string extStr = Path.GetExtension(filePath).TrimStart('.');

                if ((extStr.ToLower() == "bmp") || (extStr.ToLower() == "exif") ||
                    (extStr.ToLower() == "jpg") || (extStr.ToLower() == "png") ||
                    (extStr.ToLower() == "tiff"))
                {
                    logoBitmap = new Bitmap(filePath);
                    if ((logoBitmap.Width <= UserLogoHeader.MAX_LOGO_WIDTH) &&
                        (logoBitmap.Height <= UserLogoHeader.MAX_LOGO_HEIGHT))
                    {
                        if (cvtToBW == true)
                        {
                            BitmapColorToMonochrome(ref logoBitmap);
                        }
                    }
                    else
                        status = 3;
                }
                else
                    status = 2;
            }
            else
                status = 1;

            return status;
        }

        public static void BitmapColorToMonochrome(ref Bitmap theBitmap)
        {
            byte threshold = 127;
            byte bw = 0;
            Color inCol, outCol;

            // Only done if the image is not in an indexed Pixel format
            if ((theBitmap.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) == 0)
            {
                // SetPixel does not support indexed pixel formats, which is why those images are
                // skipped.
                for (int yy = 0; yy < theBitmap.Height; yy++)
                {
                    for (int xx = 0; xx < theBitmap.Width; xx++)
                    {
                        inCol = theBitmap.GetPixel(xx, yy);
                        // Brightness is the plain mean of the three channels; for example, R 200,
                        // G 100, B 60 gives 120, which is below 127, so the pixel becomes black.
                        bw = (byte)((inCol.R + inCol.G + inCol.B) / 3);
                        outCol = (bw < threshold) ? Color.Black : Color.White;
                        theBitmap.SetPixel(xx, yy, outCol);
                    }
                }
            }
        }


        public static void CreateLogoFromBitmap(Bitmap bmLogo, ref UserLogoData logoData)
        {
            // Width and height are narrowed to ushort. Pixels darker than the threshold are stored
            // as 1, using the same averaging as BitmapColorToMonochrome.
            logoData = new UserLogoData((ushort)bmLogo.Width, (ushort)bmLogo.Height);
            Color pixColor;
            byte bw = 0;
            byte threshold = 127;
            for (int yy = 0; yy < bmLogo.Height; yy++)
            {
                for (int xx = 0; xx < bmLogo.Width; xx++)
                {
                    pixColor = bmLogo.GetPixel(xx, yy);
                    bw = (byte)((pixColor.R + pixColor.G + pixColor.B) / 3);
                    SetLogoPixelState(xx, yy, (bw < threshold), ref logoData);
                }
            }
        }

        public static void SetLogoPixelState(int xx ,int yy, bool pixState ,ref UserLogoData userLogo)
        {
            // Each row is padded to whole bytes, and the leftmost pixel sits in the most
            // significant bit. For example, width 10 gives 2 bytes per row, so pixel (9, 3) lands
            // in byte 7, bit 6.
            int numBytesLogoWidth = ((userLogo.UserLogoDim.ActualWidth + 7) / 8);
            int byteIdx = yy * numBytesLogoWidth + (xx / 8);
            int bitIdx = 7 - (xx % 8);
            byte pixVal;

            if (pixState == true)
            {
                pixVal = (byte)(0b00000001 << bitIdx);
                userLogo.UserLogoArray[byteIdx] |= pixVal;
            }
            else
            {
                // Clearing uses the inverted mask so the other seven pixels in the byte keep their
                // state.
                pixVal = (byte)~(0b00000001 << bitIdx);
                userLogo.UserLogoArray[byteIdx] &= pixVal;
            }

        }

        public static void CreateBitmapFromLogo(UserLogoData userLogoData, out Bitmap bmLogo)
        {
            // The output is always 24-bit RGB, so SetPixel can write to it.
            bmLogo = new Bitmap(userLogoData.UserLogoDim.ActualWidth,
                userLogoData.UserLogoDim.ActualHeight, 
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Color pixColor;
            for (int yy = 0; yy < bmLogo.Height; yy++)
            {
                for (int xx = 0; xx < bmLogo.Width; xx++)
                {
                    if (GetLogoPixelState(xx, yy, ref userLogoData) == true)
                    {
                        pixColor = Color.Black;
                    }
                    else
                    {
                        pixColor = Color.White;
                    }
                    bmLogo.SetPixel(xx, yy, pixColor);
                }
            }

        }


        public static bool GetLogoPixelState(int xx, int yy, ref UserLogoData userLogo)
        {
            // This uses the same row padding and bit order as SetLogoPixelState, so a pixel that
            // was set reads back as true and is drawn black.
            int numBytesLogoWidth = ((userLogo.UserLogoDim.ActualWidth + 7) / 8);
            int byteIdx = yy * numBytesLogoWidth + (xx / 8);
            int bitIdx = 7 - (xx % 8);
            byte bitVal = (byte)(0b00000001 << bitIdx);
            return ((userLogo.UserLogoArray[byteIdx] & bitVal) != 0) ? true : false;
        }

    }
}
