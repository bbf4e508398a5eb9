using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests
{
    public class ThumbnailTests : IDisposable
    {
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cia-thumb-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        // Three bands across the long side: red quarter, green half, blue quarter.
        string Bands(int width, int height)
        {
            var path = Path.Combine(_dir, $"bands{width}x{height}.png");
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            {
                bool wide = width > height;
                int side = wide ? width : height, across = wide ? height : width;
                Rectangle Band(int from, int length) => wide ? new Rectangle(from, 0, length, across) : new Rectangle(0, from, across, length);
                g.FillRectangle(Brushes.Red, Band(0, side / 4));
                g.FillRectangle(Brushes.Lime, Band(side / 4, side / 2));
                g.FillRectangle(Brushes.Blue, Band(side * 3 / 4, side / 4));
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Theory]
        [InlineData("HW", 50, 30, 50, 30, "Red")]
        [InlineData("W", 100, 0, 100, 50, "Red")]
        [InlineData("H", 0, 20, 40, 20, "Red")]
        [InlineData("Cut", 50, 50, 50, 50, "Lime")]
        public void ModesSizeAndCrop(string mode, int width, int height, int expectedWidth, int expectedHeight, string leftColor)
        {
            var output = Path.Combine(_dir, mode + ".png");
            Thumbnail.Make(Bands(200, 100), output, width, height, mode);
            using (var thumb = new Bitmap(output))
            {
                Assert.Equal(new Size(expectedWidth, expectedHeight), thumb.Size);
                AssertColor(Color.FromName(leftColor), thumb.GetPixel(2, expectedHeight / 2));
                AssertColor(Color.Lime, thumb.GetPixel(expectedWidth / 2, expectedHeight / 2));
            }
        }

        [Fact]
        public void CutKeepsTheMiddleOfTallImages()
        {
            var output = Path.Combine(_dir, "tall.png");
            Thumbnail.MakeCut(Bands(100, 200), output, 40, 20);
            using (var thumb = new Bitmap(output))
            {
                Assert.Equal(new Size(40, 20), thumb.Size);
                AssertColor(Color.Lime, thumb.GetPixel(20, 1));
                AssertColor(Color.Lime, thumb.GetPixel(20, 18));
            }
        }

        [Fact]
        public void SavesByExtensionWithJpegQuality()
        {
            var source = Path.Combine(_dir, "noise.png");
            var random = new Random(1);
            using (var bitmap = new Bitmap(120, 120))
            {
                for (int x = 0; x < 120; x++)
                    for (int y = 0; y < 120; y++)
                        bitmap.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                bitmap.Save(source, ImageFormat.Png);
            }
            string low = Path.Combine(_dir, "low.jpg"), high = Path.Combine(_dir, "high.JPEG"), bmp = Path.Combine(_dir, "a.bmp"), other = Path.Combine(_dir, "a.xyz");
            Thumbnail.Make(source, low, 100, 0, "W", 10);
            Thumbnail.Make(source, high, 100, 0, "W", 95);
            Thumbnail.Make(source, bmp, 100, 0, "W");
            Thumbnail.Make(source, other, 100, 0, "W");

            Assert.True(new FileInfo(low).Length < new FileInfo(high).Length);
            foreach (var (file, format) in new[] { (low, ImageFormat.Jpeg), (high, ImageFormat.Jpeg), (bmp, ImageFormat.Bmp), (other, ImageFormat.Png) })
                using (var image = Image.FromFile(file))
                    Assert.Equal(format.Guid, image.RawFormat.Guid);
        }

        static void AssertColor(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40,
                $"expected {expected}, got {actual}");
        }
    }
}
