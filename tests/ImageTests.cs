using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CALVADOR.Library.Utility;
using Xunit;

namespace CALVADOR.Library.Tests
{
    public class ImageTests
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ImageTests()
        {
            Directory.CreateDirectory(dir);
        }

        private string Draw(string name, int w, int h, Color color, ImageFormat format)
        {
            string file = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(color);
                }
                bmp.Save(file, format);
            }
            return file;
        }

        [Fact]
        public void MakeThumbnailImageSavesTheGivenSizeInTheSourcesFormat()
        {
            string source = Draw("source.gif", 200, 100, Color.Blue, ImageFormat.Gif);
            string save = Path.Combine(dir, "thumb.gif");
            Assert.True(new ThumbnailImage(source, save, 50, 25).MakeThumbnailImage());
            using (Image img = Image.FromFile(save))
            {
                Assert.Equal(new Size(50, 25), img.Size);
                Assert.Equal(ImageFormat.Gif.Guid, img.RawFormat.Guid);
            }
            Assert.Throws<Exception>(() => new ThumbnailImage(source + ".none", save, 5, 5).MakeThumbnailImage());
        }

        [Fact]
        public void MakeWaterImageLightensTheCornerOfAJpeg()
        {
            string source = Draw("photo.jpg", 100, 80, Color.Black, ImageFormat.Jpeg);
            string mark = Draw("mark.png", 20, 10, Color.Black, ImageFormat.Png);
            string save = Path.Combine(dir, "marked.jpg");

            Assert.True(UtilityTool.MakeWaterImage(source, mark, save, 4, 50));
            using (Bitmap result = new Bitmap(save))
            {
                Assert.Equal(new Size(100, 80), result.Size);
                // Bottom right holds the lightened mark, the rest stays black.
                Assert.True(result.GetPixel(90, 75).R > 10);
                Assert.True(result.GetPixel(10, 10).R < 10);
                Assert.True(result.GetPixel(70, 75).R < 10);
            }

            // The alpha sets how strongly the mark shows.
            string white = Draw("white.png", 20, 10, Color.White, ImageFormat.Png);
            string faint = Path.Combine(dir, "faint.jpg"), strong = Path.Combine(dir, "strong.jpg");
            Assert.True(UtilityTool.MakeWaterImage(source, white, faint, 4, 10));
            Assert.True(UtilityTool.MakeWaterImage(source, white, strong, 4, 100));
            using (Bitmap a = new Bitmap(faint), b = new Bitmap(strong))
            {
                Assert.True(b.GetPixel(90, 75).R > a.GetPixel(90, 75).R + 50);
            }

            string png = Draw("photo.png", 100, 80, Color.Black, ImageFormat.Png);
            Assert.False(UtilityTool.MakeWaterImage(png, mark, save, 4, 50));
            Assert.False(UtilityTool.MakeWaterImage(source + ".none", mark, save, 4, 50));
        }
    }
}
