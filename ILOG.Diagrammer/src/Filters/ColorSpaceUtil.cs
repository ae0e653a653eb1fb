/*
 * Converts pixel colors between sRGB-encoded and linear RGB using two 256-entry byte lookup tables
 * built from the sRGB transfer curve. The bitmap overloads lock the whole image as 32-bit ARGB and
 * rewrite the three color bytes of every pixel in place, leaving alpha alone. The Color overloads
 * map a single color the same way. Each direction has its own table, and both are built by static
 * field initializers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ILOG.Diagrammer.Filters
{
    internal sealed class ColorSpaceUtil
    {
        /// <summary>
        /// Decodes one sRGB component in the range 0..1 to linear light: a straight division below
        /// the small threshold, and an offset 2.4 power curve above it.
        /// </summary>
        private static double sRGBToLsRGB(double value)
        {
            if (value <= 0.003928)
            {
                return value / 12.92;
            }
            else
            {
                return System.Math.Pow((value+0.055)/1.055, 2.4);
            }
        }

        private static byte[] BuildSRGBtoLinearLut()
        {
            byte[] lut = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                // Example: i = 128 gives 0.502, which decodes to about 0.216, so lut[128] =
                // round(55.04) = 55.
                double value = (((double)i) / 255.0);
                double lvalue = sRGBToLsRGB(value);
                // For inputs in 0..1 the result stays in 0..1, so the rounded value always fits in
                // a byte.
                lut[i] = (byte)System.Math.Round(lvalue*255.0);
            }
            return lut;
        }

        private static byte[] BuildlinearToSRGBLut()
        {
            byte[] lut = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                double value = (((double)i) / 255.0);
                if (value <= 0.0031308)
                {
                    value *= 12.92;
                }
                else
                {
                    // Example: i = 55 (0.216) encodes to about 0.502, so lut[55] = 128, undoing
                    // the other table's entry for 128.
                    value = 1.055 * System.Math.Pow(value, (1.0 / 2.4)) - 0.055;
                }
                lut[i] = (byte)System.Math.Round(value * 255.0);
            }
            return lut;
        }

        public static unsafe void LinearRGBTosRGB(Bitmap bitmap)
        {
            int height = bitmap.Height;
            int width = bitmap.Width;
            
            // Locking as 32bppArgb gives 4 bytes per pixel in the memory order blue, green, red,
            // alpha, so offsets 0 to 2 are the color channels.
            BitmapData bits = bitmap.LockBits(new Rectangle(0,0,width,height), ImageLockMode.ReadWrite,PixelFormat.Format32bppArgb);
            byte* data = (byte *) bits.Scan0;
            // Stride can be larger than the pixel bytes of a row, and skip steps over that padding
            // at the end of each row.
            int skip = bits.Stride-(bits.Width*4);
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    data[0] = linearToSRGBLut[data[0]];
                    data[1] = linearToSRGBLut[data[1]];
                    data[2] = linearToSRGBLut[data[2]];
                    data += 4; // skip A
                }
                data += skip;
            }
            // The bitmap has to be unlocked before it can be drawn or locked again.
            bitmap.UnlockBits(bits);
        }

        public static unsafe void SRGBToLinearRGB(Bitmap bitmap)
        {
            int height=bitmap.Height;
            int width=bitmap.Width;

            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte* data = (byte *) bits.Scan0;
            int skip = bits.Stride - (bits.Width * 4);
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    data[0] = sRGBToLinearLut[data[0]];
                    data[1] = sRGBToLinearLut[data[1]];
                    data[2] = sRGBToLinearLut[data[2]];
                    data += 4; // skip A
                }
                data += skip;
            }
            bitmap.UnlockBits(bits);
        }

        /// <summary>
        /// Alpha is copied unchanged, and only R, G and B go through the table.
        /// </summary>
        public static Color SRGBToLinearRGB(Color color)
        {
            return Color.FromArgb(color.A,
                sRGBToLinearLut[color.R],
                sRGBToLinearLut[color.G],
                sRGBToLinearLut[color.B]);
        }

        public static Color LinearRGBTosRGB(Color color)
        {
            return Color.FromArgb(color.A,
                linearToSRGBLut[color.R],
                linearToSRGBLut[color.G],
                linearToSRGBLut[color.B]);
        }

        /// <summary>
        /// Both tables are filled once when the class initializes, so every conversion afterwards
        /// is a single array lookup per channel.
        /// </summary>
        private static readonly byte[] linearToSRGBLut = BuildlinearToSRGBLut();
        private static readonly byte[] sRGBToLinearLut = BuildSRGBtoLinearLut();
    }

}
