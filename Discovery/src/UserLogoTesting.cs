/*
 * Maps a logo kind and an image format, both matched without regard to case, to a fixed relative
 * path of a sample logo image. It returns null for any other combination.
 */
using System;

namespace Discovery
{
    public class UserLogoTesting
    {
        public static string GetLogoImageFilePath(string fileType, string fileFormat)
        {
            string filePath = null;
            switch (fileType.ToLower())
            {
                case "test" :
                    switch (fileFormat.ToLower())
                    {
                        case "png":
                            // These paths climb three directory levels from the working directory,
                            // so they resolve only when the program runs from a folder at the
                            // matching depth.
                            filePath = @"..\..\..\Device\Logo\TestLogo.png";
                            break;
                        case "jpg":
                            filePath = @"..\..\..\Device\Logo\TestLogo.jpg";
                            break;
                        case "bmp":
                            filePath = @"..\..\..\Device\Logo\TestLogo.bmp";
                            break;
                    }
                    break;

                // Supports the same three formats as the test case but picks the empty logo image
                // instead.
                case "empty":
                    switch (fileFormat.ToLower())
                    {
                        case "png":
                            filePath = @"..\..\..\Device\Logo\EmptyLogo.png";
                            break;
                        case "jpg":
                            filePath = @"..\..\..\Device\Logo\EmptyLogo.jpg";
                            break;
                        case "bmp":
                            filePath = @"..\..\..\Device\Logo\EmptyLogo.bmp";
                            break;
                    }
                    break;
            }

            return filePath;
        }
    }
}
