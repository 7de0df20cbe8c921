/*
 * Checks the bitmap helpers against small test images in which each pixel's colour encodes its
 * position, with red at 40 per column and green at 50 per row, so any pixel that was moved or
 * overwritten fails against the formula.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace IrregularSlitScan {
    public class BitmapManipulationsTests {
        // Every pixel gets its own colour; a width of 5 pads each 15-byte row to a stride of 16.
        static Bitmap Pattern(int width, int height) {
            var bm = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bm.SetPixel(x, y, System.Drawing.Color.FromArgb(x * 40, y * 50, 200));
            return bm;
        }

        static void AssertPixel(Bitmap bm, int x, int y, int r, int g, int b) {
            // Compares packed ARGB values rather than Color objects, so only the channel values
            // count.
            Assert.Equal(System.Drawing.Color.FromArgb(r, g, b).ToArgb(), bm.GetPixel(x, y).ToArgb());
        }

        [Fact]
        public void ColorFillsEveryPixelOfAPaddedBitmap() {
            var bm = Pattern(5, 3);
            BitmapManipulations.Color(bm, 10, 20, 30);
            for (int y = 0; y < 3; y++)
                for (int x = 0; x < 5; x++)
                    AssertPixel(bm, x, y, 10, 20, 30);
        }

        [Fact]
        public void ColorVerticalLineChangesOnlyThatColumn() {
            // A width of 7 gives 21-byte rows padded to a stride of 24, and column 6 is the one
            // next to that padding.
            var bm = Pattern(7, 3);
            BitmapManipulations.ColorVerticalLine(bm, 6, 10, 20, 30);
            for (int y = 0; y < 3; y++)
                for (int x = 0; x < 7; x++)
                    if (x == 6) AssertPixel(bm, x, y, 10, 20, 30);
                    else AssertPixel(bm, x, y, x * 40, y * 50, 200);
        }

        [Fact]
        public void ShiftLeftMovesEachColumnOneLeftAndKeepsTheLast() {
            var bm = Pattern(5, 4);
            BitmapManipulations.ShiftLeft(bm);
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 5; x++)
                    AssertPixel(bm, x, y, (x == 4 ? 4 : x + 1) * 40, y * 50, 200);
        }

        [Fact]
        public void CopyFromPointListFillsTheRightmostColumnRowByRow() {
            var source = Pattern(5, 4);
            var shortPath = Pattern(3, 4);
            // The path has two points but the target has four rows: rows 0 and 1 take source (4,3)
            // and (1,2), and rows 2 and 3 are expected to hold source (2,2) and (2,3).
            BitmapManipulations.CopyFromPointList(source, shortPath, new List<Point> { new Point(4, 3), new Point(1, 2) });
            AssertPixel(shortPath, 2, 0, 160, 150, 200);
            AssertPixel(shortPath, 2, 1, 40, 100, 200);
            AssertPixel(shortPath, 2, 2, 80, 100, 200);
            AssertPixel(shortPath, 2, 3, 80, 150, 200);
            // Only the rightmost column is written, so column 1 keeps its pattern colour.
            AssertPixel(shortPath, 1, 0, 40, 0, 200);

            var longPath = Pattern(2, 1);
            // The path is longer than the single row, so only the first point, (3,0), is expected
            // to land in the result.
            BitmapManipulations.CopyFromPointList(source, longPath, new List<Point> { new Point(3, 0), new Point(4, 3) });
            AssertPixel(longPath, 1, 0, 120, 0, 200);
            AssertPixel(longPath, 0, 0, 0, 0, 200);
        }

        [Fact]
        public void DrawPointsMarksEveryPointInsideAndSkipsTheRest() {
            var bm = Pattern(5, 4);
            var inside = new List<Point> { new Point(0, 0), new Point(2, 1), new Point(4, 0), new Point(4, 3) };
            // Points just past each edge must be skipped without throwing.
            var points = new List<Point>(inside) { new Point(-1, 0), new Point(0, -1), new Point(5, 0), new Point(0, 4) };
            BitmapManipulations.DrawPoints(bm, points);
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 5; x++)
                    if (inside.Contains(new Point(x, y))) AssertPixel(bm, x, y, 255, 0, 0);
                    else AssertPixel(bm, x, y, x * 40, y * 50, 200);
        }
    }
}
