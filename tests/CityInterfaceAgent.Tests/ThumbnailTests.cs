/*
 * Draws PNGs of coloured bands, runs Thumbnail.Make on them in each mode, and checks the
 * thumbnail's size and the colour at sampled pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace TaldaLor.CityInterfaceAgent.Tests;

public class ThumbnailTests : IDisposable
{
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cia-" + Guid.NewGuid().ToString("N"))).FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    // Along the long side: a red quarter, a green half, a blue quarter.
    string Bands(int width, int height)
    {
        var path = Path.Combine(_dir, $"{width}x{height}.png");
        using (var bitmap = new Bitmap(width, height))
        using (var g = Graphics.FromImage(bitmap))
        {
            // For 200x100, side is 200: red covers x 0–49, lime covers 50–149 and blue covers
            // 150–199, each band spanning the full height.
            int side = Math.Max(width, height);
            Func<int, int, Rectangle> band = (from, length) => width > height ? new Rectangle(from, 0, length, height) : new Rectangle(0, from, width, length);
            g.FillRectangle(Brushes.Red, band(0, side / 4));
            g.FillRectangle(Brushes.Lime, band(side / 4, side / 2));
            g.FillRectangle(Brushes.Blue, band(side * 3 / 4, side / 4));
            bitmap.Save(path, ImageFormat.Png);
        }
        return path;
    }

    // Makes the thumbnail and returns its size and the colours at the given points, e.g. "50x50 Lime Red".
    string Make(string source, string mode, int width, int height, params int[] points)
    {
        var output = Path.Combine(_dir, "out.png");
        Thumbnail.Make(source, output, width, height, mode);
        using (var thumb = new Bitmap(output))
        {
            var text = $"{thumb.Width}x{thumb.Height}";
            for (int i = 0; i < points.Length; i += 2)
            {
                var c = thumb.GetPixel(points[i], points[i + 1]);
                // Green is tested first because Lime is pure green. A blended edge pixel that
                // passes no threshold prints its full colour, so the mismatch shows in the
                // assertion.
                text += c.G > 200 ? " Lime" : c.R > 200 ? " Red" : c.B > 200 ? " Blue" : " " + c;
            }
            return text;
        }
    }

    [Fact]
    public void ModesScaleOrCrop()
    {
        var wide = Bands(200, 100);
        // HW stretches to exactly 50x30. W and H derive the other side from the 2:1 ratio (100
        // wide gives 50 high; 20 high gives 40 wide). Cut fills the box from the centre, so only
        // the lime middle is left at both sampled edges.
        Assert.Equal("50x30 Red Lime Blue", Make(wide, "HW", 50, 30, 2, 15, 25, 15, 47, 15));
        Assert.Equal("100x50 Red Lime", Make(wide, "W", 100, 0, 2, 25, 50, 25));
        Assert.Equal("40x20 Red Lime", Make(wide, "H", 0, 20, 2, 10, 20, 10));
        Assert.Equal("50x50 Lime Lime", Make(wide, "Cut", 50, 50, 2, 25, 47, 25));
        Assert.Equal("40x20 Lime Lime", Make(Bands(100, 200), "Cut", 40, 20, 20, 1, 20, 18));
    }

}
