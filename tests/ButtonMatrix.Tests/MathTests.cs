/*
 * xUnit tests for the image rotation helpers and the point tree in Math3. The assembly attribute
 * turns off parallel runs for every test class, so classes that share static state (MaintainSize
 * here, and the main form's static fields elsewhere) never run at the same time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Math3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ButtonMatrix.Tests
{
    public class MathTests
    {
        static Color ColorOf(int x, int y)
        {
            // Each pixel's colour encodes its coordinates, so a turned pixel can be traced back to
            // its source. With x up to 8 and y up to 4, each channel stays at or below 160.
            return Color.FromArgb(255, 20 * x, 40 * y, 100);
        }

        [Fact]
        public void RotateImageTurnsAQuarterAndSizesTheCanvasFromTheTurnedCorners()
        {
            Bitmap bmp = new Bitmap(9, 5);
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 5; y++) bmp.SetPixel(x, y, ColorOf(x, y));

            // A quarter turn of the 9 x 5 image is expected to come back 5 x 9.
            Bitmap bmpTurned = classRotateImage.rotateImage(bmp, Math.PI / 2);

            Assert.Equal(new Size(5, 9), bmpTurned.Size);
            // A counter clockwise quarter turn: output (x, y) shows input (8 - y, x).
            foreach (Point pt in new[] { new Point(2, 1), new Point(2, 7), new Point(1, 4), new Point(3, 4), new Point(2, 4) })
                Assert.Equal(ColorOf(8 - pt.Y, pt.X).ToArgb(), bmpTurned.GetPixel(pt.X, pt.Y).ToArgb());
        }

        [Fact]
        public void RotateImageOldKeepsTheInputSizeOnlyWhenMaintainSizeIsSet()
        {
            Bitmap bmp = new Bitmap(30, 30);
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.Blue);
            // The finally block resets the static MaintainSize, so tests that run later always see
            // false.
            try
            {
                classRotateImage.MaintainSize = true;
                Assert.Equal(bmp.Size, classRotateImage.rotateImage_OLD(bmp, Math.PI / 4).Size);
                classRotateImage.MaintainSize = false;
                Bitmap bmpLarge = classRotateImage.rotateImage_OLD(bmp, Math.PI / 4);
                // Without MaintainSize, a 45 degree turn needs a larger canvas, and its centre
                // pixel still comes from the solid blue source.
                Assert.True(bmpLarge.Width > 30 && bmpLarge.Height > 30);
                Assert.Equal(Color.Blue.ToArgb(), bmpLarge.GetPixel(bmpLarge.Width / 2, bmpLarge.Height / 2).ToArgb());
            }
            finally
            {
                classRotateImage.MaintainSize = false;
            }
        }

        [Fact]
        public void PointTreeKeepsSeveralItemsUnderOnePoint()
        {
            classPointTree tree = new classPointTree();
            object a = "a", b = "b", c = "c";
            tree.Insert(new PointF(3, 12), ref a);
            tree.Insert(new PointF(10, 2), ref b);
            tree.Insert(new PointF(3, 12), ref c);
            // Two items inserted at the same point come back in the order they went in. Search
            // takes either a Point or a PointF for the same place, and a place with nothing
            // inserted gives an empty list.
            Assert.Equal(new List<object> { "a", "c" }, tree.Search(new Point(3, 12)));
            Assert.Equal(new List<object> { "b" }, tree.Search(new PointF(10, 2)));
            Assert.Empty(tree.Search(new Point(4, 4)));
            // Fractional points whose figures run the same keep their own items.
            object d = "d", e = "e";
            tree.Insert(new PointF(1.5f, 2), ref d);
            tree.Insert(new PointF(1, 5.2f), ref e);
            Assert.Equal(new List<object> { "d" }, tree.Search(new PointF(1.5f, 2)));
        }
    }
}
