/*
 * Rotates a bitmap about its center by an angle in radians, with two methods that work the same
 * way. Each first rotates the four corners to size the output. Then it goes backwards: every
 * output pixel inside the rotated rectangle is turned back by the same angle and takes the input
 * pixel found there. rotateImage_OLD finds the inside by filling a coloured polygon and makes the
 * outside transparent. rotateImage draws the outline, collects its pixels with TraceLine and
 * flood-fills from the center, leaving the outside white. Every call returns a new bitmap that
 * belongs to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Math3
{
    public class classRotateImage
    {

        /// <summary>
        /// The field is static, so one setting applies to every call in the process. Within this
        /// class only rotateImage_OLD reads it.
        /// </summary>
        private static bool bolMaintainSize = false;

        public static bool MaintainSize
        {
            get { return bolMaintainSize;}
            set { bolMaintainSize = value;}
        }


        /// <summary>
        /// Builds an intermediate bitmap the size of the rotated image's bounding box, with the
        /// rotated rectangle filled in one colour and the rest in another. Each filled pixel is
        /// then replaced by its source pixel from the input.
        /// </summary>
        public static Bitmap rotateImage_OLD(Bitmap bmpInput, double dblRadians)
        {
            // Integer division, so a 101-pixel-wide image has its center at column 50.
            PointF ptfCenter = new PointF(bmpInput.Width/2, bmpInput.Height/2);

            // The four corners of the input image after rotation about the center
            PointF[] ptfSource = new PointF[4];
            PointF ptfTemp;
            classRadialCoordinate radInput;

            // Convert the origin point to ptfCenter-relative points
            ptfTemp = new PointF(0, 0);
            ptfTemp = new PointF(ptfTemp.X - ptfCenter.X, ptfTemp.Y - ptfCenter.Y);
            radInput = new classRadialCoordinate(ptfTemp);
            radInput.Radians -= dblRadians;
            // Each corner is taken relative to the center, turned by -dblRadians and moved back.
            // ptfSource therefore holds the rotated rectangle in input coordinates, which may be
            // negative.
            ptfSource[0] = classMath3.AddTwoPointFs(ptfCenter, radInput.toPointF());

            ptfTemp = new PointF(bmpInput.Width - 1, 0);
            ptfTemp = new PointF(ptfTemp.X - ptfCenter.X, ptfTemp.Y - ptfCenter.Y);
            radInput = new classRadialCoordinate(ptfTemp);
            radInput.Radians -= dblRadians;
            ptfSource[1] = classMath3.AddTwoPointFs(ptfCenter, radInput.toPointF());

            ptfTemp = new PointF(bmpInput.Width - 1, bmpInput.Height - 1);
            ptfTemp = new PointF(ptfTemp.X - ptfCenter.X, ptfTemp.Y - ptfCenter.Y);
            radInput = new classRadialCoordinate(ptfTemp);
            radInput.Radians -= dblRadians;
            ptfSource[2] = classMath3.AddTwoPointFs(ptfCenter, radInput.toPointF());

            ptfTemp = new PointF(0, bmpInput.Height - 1);
            ptfTemp = new PointF(ptfTemp.X - ptfCenter.X, ptfTemp.Y - ptfCenter.Y);
            radInput = new classRadialCoordinate(ptfTemp);
            radInput.Radians -= dblRadians;
            ptfSource[3] = classMath3.AddTwoPointFs(ptfCenter, radInput.toPointF());

            // Now get min and max x and y values
            // Using the four corners of the input image, calculate the four corners of the new rotated image.
            // This also gives the new image size.

            Size szOutput = new Size(0,0);

            // These start values lie outside the corner range, so the first corner replaces them.
            // The casts below truncate toward zero.
            int minX = (int)Math.Pow(2, 16);
            int maxX = -64;
            int minY = (int)Math.Pow(2, 16);
            int maxY = -64;

            for (int i = 0; i < ptfSource.Length; i++)
            {
                if (ptfSource[i].X > maxX) maxX = (int)ptfSource[i].X;
                if (ptfSource[i].X < minX) minX = (int)ptfSource[i].X;
                if (ptfSource[i].Y > maxY) maxY = (int)ptfSource[i].Y;
                if (ptfSource[i].Y < minY) minY = (int)ptfSource[i].Y;
            }
            // The size counts both extreme pixels: corners from -20 to 120 give 141, and a
            // one-pixel-wide input stays one pixel wide.
            szOutput.Width = maxX - minX + 1;
            szOutput.Height = maxY - minY + 1;

            Bitmap bmpPre = new Bitmap(szOutput.Width, szOutput.Height);
            // With MaintainSize the result keeps the input's dimensions and the final copy crops
            // the middle of bmpPre. Otherwise the result is as big as the bounding box.
            Bitmap bmpTransformed = bolMaintainSize ? new Bitmap(bmpInput.Width, bmpInput.Height) : new Bitmap(szOutput.Width, szOutput.Height);

            PointF ptfPreCenter = new PointF(szOutput.Width / 2, szOutput.Height / 2);
            Brush brPolygonDefault = Brushes.LimeGreen;
            Color rgbPolygonDefault = Color.LimeGreen;
            Brush brBackDefault = Brushes.Salmon;
            Color rgbBackDefault = Color.Salmon;

            using (Graphics g = Graphics.FromImage(bmpPre))
            {

                PointF ptfMin = new PointF(minX, minY);
                // Subtracting the minimum corner moves the bounding box's top-left to (0, 0) of
                // bmpPre.
                for (int i = 0; i < ptfSource.Length; i++) ptfSource[i] = classMath3.SubTwoPointFs(ptfSource[i], ptfMin);

                // Now fill new rotated bitmap with colors
                g.FillRectangle(brBackDefault, new RectangleF(new PointF(0,0), szOutput));
                g.FillPolygon(brPolygonDefault, ptfSource);
                // The fill leaves out the right and bottom edge pixels; the outline takes them in.
                g.DrawPolygon(new Pen(brPolygonDefault), ptfSource);

                // Reading the colours back gives them exactly as the bitmap stores them, so the
                // equality test below matches pixels the fill produced. The center pixel is taken
                // as the polygon colour and (0, 0) as the background colour.
                rgbPolygonDefault = bmpPre.GetPixel((int)ptfPreCenter.X, (int)ptfPreCenter.Y);
                rgbBackDefault = bmpPre.GetPixel(0, 0);

                // Start from the pre image, generate pixels in the output image
                PointF ptfPix = new PointF();
                // Each pixel is visited once. Only pixels still showing the polygon colour are
                // replaced.
                for (int i = 0; i < bmpPre.Width; i++)
                {
                    ptfPix.X = i;
                    for (int j = 0; j < bmpPre.Height; j++)
                    {
                        ptfPix.Y = j;
                        Color rgbTemp = bmpPre.GetPixel((int)ptfPix.X, (int)ptfPix.Y);
                        if (rgbTemp == rgbPolygonDefault)
                        {
                            // The pixel's angle around bmpPre's center is turned by +dblRadians,
                            // which undoes the corner rotation. The result is then placed around
                            // the input's center, truncated to whole pixels.
                            classRadialCoordinate radPre = new classRadialCoordinate(ptfPreCenter, ptfPix);
                            classRadialCoordinate radPost = new classRadialCoordinate(radPre.Radians + dblRadians, radPre.Magnitude);
                            PointF ptfTemp2 = radPost.toPointF();

                            PointF ptfOrigColor = new PointF((int)ptfCenter.X + ptfTemp2.X, (int)ptfCenter.Y + ptfTemp2.Y);
                            // Source points outside the input are skipped. Those pixels keep the
                            // polygon colour and so are not made transparent below.
                            if (ptfOrigColor.X >= 0 && ptfOrigColor.X < bmpInput.Width && ptfOrigColor.Y >= 0 && ptfOrigColor.Y < bmpInput.Height)
                            {
                                Color rgbNewColor = bmpInput.GetPixel((int)ptfOrigColor.X, (int)ptfOrigColor.Y);
                                bmpPre.SetPixel((int)ptfPix.X, (int)ptfPix.Y, rgbNewColor);
                            }
                        }
                    }
                }
            }
            // Only pixels still holding the background colour become transparent, which clears the
            // area around the rotated rectangle.
            bmpPre.MakeTransparent(rgbBackDefault);

            using (Graphics g = Graphics.FromImage(bmpTransformed))
            {
                Rectangle rectTo = new Rectangle(0, 0, bmpTransformed.Width, bmpTransformed.Height);

                // With MaintainSize the source is an input-sized rectangle centred in bmpPre: a
                // 141-wide bmpPre and a 100-wide input start at column (141 - 100) / 2 = 20.
                // Otherwise all of bmpPre is copied at full size.
                Rectangle rectFrom = MaintainSize ? new Rectangle((bmpPre.Width - bmpInput.Width) /2, (bmpPre.Height - bmpInput.Height)/2, bmpInput.Width, bmpInput.Height) : new Rectangle(0, 0, bmpPre.Width, bmpPre.Height);

                g.DrawImage(bmpPre, rectTo, rectFrom, GraphicsUnit.Pixel);
            }
            bmpPre.Dispose();

            return bmpTransformed;
        }


        /// <summary>
        /// Sizes the output from the rotated corners and draws the rotated rectangle's outline on a
        /// scratch bitmap. It then fills the inside by sampling the input at each pixel's
        /// inverse-rotated position. MaintainSize is not read here.
        /// </summary>
        public static Bitmap rotateImage(Bitmap bmpInput, double dblRadians)
        {
            //The calculations best occur with the center as the origin, rather than the upper left corner.
            Point ptCenter = new Point(bmpInput.Width / 2, bmpInput.Height / 2);
            List<Point> pts = new List<Point>();
            // Corners are offsets of plus or minus half the width and height from the integer
            // center. A 5-pixel-wide image gives -2 and 2, which spans all five columns.
            Point x = new Point(-ptCenter.X, -ptCenter.Y);
            Point y = new Point(ptCenter.X, -ptCenter.Y);
            Point z = new Point(-ptCenter.X, ptCenter.Y);
            Point w = new Point(ptCenter.X, ptCenter.Y);

            // The four corners of the image in relationship to the center
            pts.Add(x);
            pts.Add(y);
            pts.Add(w);
            pts.Add(z);

            //We must figure out where the min and max coordinates of the images corners lie post rotation, this way we can properly size the resultant image.
            List<Point> pts2 = new List<Point>();
            // Both start at the center (0, 0), so the bounds always include it.
            Point ptMax = new Point();
            Point ptMin = new Point();

            for (int i = 0; i < 4; i++)
            {
                //We rotate by subtracting radians from the current radians.
                // This is a counter clockwise rotation.
                classRadialCoordinate rad = new classRadialCoordinate(pts[i]);
                rad.Radians = rad.Radians - dblRadians;
                Point pt = rad.toPoint();

                if (pt.X < ptMin.X)
                {
                    ptMin.X = pt.X;
                }

                if (pt.X > ptMax.X)
                {
                    ptMax.X = pt.X;
                }

                if (pt.Y < ptMin.Y)
                {
                    ptMin.Y = pt.Y;
                }

                if (pt.Y > ptMax.Y)
                {
                    ptMax.Y = pt.Y;
                }

                pts2.Add(pt);
            }

            // Our new image size is determined by the min and max coordinates of the rotated images corners.
            Size imgSize = new Size(ptMax.X - ptMin.X + 1, ptMax.Y - ptMin.Y + 1);

            //With the final size of the image now calculated, we must center our polygon of interest.
            Point ptNewCenter = new Point(imgSize.Width / 2, imgSize.Height / 2);

            for (int i = 0; i < 4; i++)
            {
                // Adding half the new size turns center-relative corners into bitmap coordinates.
                // With width 15, x = -7 becomes 0 and x = 7 becomes 14, the last column.
                pts2[i] = classMath3.AddTwoPoints(pts2[i], ptNewCenter);
            }


            // We perform all whitespace lower-bound seed-trace calculations on this temporary image.
            Bitmap bmpTemp = new Bitmap(imgSize.Width, imgSize.Height);

            using (Graphics g = Graphics.FromImage(bmpTemp))
            {
                g.FillRectangle(Brushes.White, new RectangleF(0, 0, imgSize.Width, imgSize.Height));

                for (int i = 0; i < 4; i++)
                {
                    int j = i;
                    int k;
                    // k wraps to 0 on the last pass, which closes the outline from the fourth
                    // corner back to the first.
                    if (i < 3)
                    {
                        k = i + 1;
                    }
                    else
                    {
                        k = 0;
                    }

                    g.DrawLine(Pens.Black, pts2[j], pts2[k]);
                }
            }


            // The seed is the first corner, an endpoint of the first black segment. TraceLine
            // therefore returns the connected outline pixels of that colour.
            List<Point> whiteSpaceTrace = TraceLine(bmpTemp, pts2[0]);
            bmpTemp.Dispose();
            // markers, indexed [x, y], records pixels the fill must not enter or has already
            // coloured. The outline pixels from the trace act as its walls.
            bool[,] markers = new bool[imgSize.Width, imgSize.Height];
            Bitmap bmpMarker = new Bitmap(imgSize.Width, imgSize.Height);

            using (Graphics g = Graphics.FromImage(bmpMarker))
            {
                g.FillRectangle(Brushes.White, new RectangleF(0, 0, bmpMarker.Width, bmpMarker.Height));
            }

            while (whiteSpaceTrace.Count > 0)
            {
                Point p = whiteSpaceTrace[0];
                whiteSpaceTrace.RemoveAt(0);
                markers[p.X, p.Y] = true;
                bmpMarker.SetPixel(p.X, p.Y, Color.Red);
            }

            using (Graphics g = Graphics.FromImage(bmpMarker))
            {
                g.FillRectangle(Brushes.White, new RectangleF(0, 0, bmpMarker.Width, bmpMarker.Height));
            }

            // The fill starts at the output's center, which lies inside the rotated rectangle.
            // Points are taken from the front of the list, so the fill spreads breadth-first
            // despite the list's name.
            Point t = ptNewCenter;
            List<Point> stack = new List<Point>();
            stack.Add(t);

            while (stack.Count > 0)
            {
                t = stack[0];
                stack.RemoveAt(0);


                // A pixel is marked when taken, not when queued, so it may be queued several
                // times. This check makes every repeat do nothing.
                if (!markers[t.X, t.Y])
                {
                    markers[t.X, t.Y] = true;
                    if (t.X > 1)
                    {
                        Point pt = new Point(t.X - 1, t.Y);

                        if (!markers[pt.X, pt.Y])
                        {
                            stack.Add(pt);
                        }
                    }

                    if (t.Y > 1)
                    {
                        Point pt = new Point(t.X, t.Y - 1);

                        if (!markers[pt.X, pt.Y])
                        {
                            stack.Add(pt);
                        }
                    }

                    if (t.X < bmpMarker.Width - 1)
                    {
                        Point pt = new Point(t.X + 1, t.Y);

                        if (!markers[pt.X, pt.Y])
                        {
                            stack.Add(pt);
                        }
                    }

                    if (t.Y < bmpMarker.Height - 1)
                    {
                        Point pt = new Point(t.X, t.Y + 1);

                        if (!markers[pt.X, pt.Y])
                        {
                            stack.Add(pt);
                        }
                    }

                    // Select the original pixel color, based off image rotation.

                    classRadialCoordinate rad = new classRadialCoordinate(ptNewCenter, t);
                    // Turning by +dblRadians undoes the -dblRadians applied to the corners, which
                    // gives the pixel's offset from the input's center.
                    rad.Radians = rad.Radians + dblRadians;
                    Point pto = classMath3.AddTwoPoints(ptCenter, rad.toPoint());

                    // Clamping instead of skipping means a position just off the input reads the
                    // nearest edge pixel. For example, x = -1 reads column 0.
                    if (pto.X < 0)
                    {
                        pto.X = 0;
                    }

                    if (pto.X >= bmpInput.Width)
                    {
                        pto.X = bmpInput.Width - 1;
                    }

                    if (pto.Y < 0)
                    {
                        pto.Y = 0;
                    }

                    if (pto.Y >= bmpInput.Height)
                    {
                        pto.Y = bmpInput.Height - 1;
                    }

                    bmpMarker.SetPixel(t.X, t.Y, bmpInput.GetPixel(pto.X, pto.Y));
                }
            }

            // Outline pixels were marked by the trace and never filled, so they stay white, as
            // does everything outside them.
            return bmpMarker;
        }


        /// <summary>
        /// Collects every pixel reachable from ptSeed through its eight neighbours whose RGB equals
        /// the seed's, ignoring alpha. A null bitmap or a seed outside it yields an empty list.
        /// </summary>
        private static List<Point> TraceLine(Bitmap bmp, Point ptSeed)
        {
            // performs an ROI trace of a line

            if (bmp == null || ptSeed.X < 0 || ptSeed.Y < 0 || ptSeed.X >= bmp.Width || ptSeed.Y >=  bmp.Height)
            {
                return new List<Point>();
            }
            else
            {
                // Neighbours are marked when queued, so each pixel enters the queue at most once.
                // Points leave from the front, so the search is breadth-first.
                bool[,] markers = new bool[bmp.Width, bmp.Height];
                Color rgbSeed = bmp.GetPixel(ptSeed.X, ptSeed.Y);
                List<Point> stack = new List<Point>();
                Point t = ptSeed;
                stack.Add(t);
                markers[t.X, t.Y] = true;
                List<Point> results = new List<Point>();

                
                while (stack.Count > 0)
                {
                    t = stack[0];
                    stack.RemoveAt(0);
                    

                    Color rgb = bmp.GetPixel(t.X, t.Y);

                    // A pixel of another colour is dropped without spreading, so the trace stops
                    // at the edges of the seed's colour region.
                    if (rgb.R == rgbSeed.R && rgb.G == rgbSeed.G && rgb.B == rgbSeed.B && (!(results.Contains(t))))
                    {
                        results.Add(t);
                        // spreads out in a cross pattern

                        if (t.X > 1)
                        {
                            Point pt = new Point(t.X - 1, t.Y);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }

                        if (t.Y > 1)
                        {
                            Point pt = new Point(t.X, t.Y - 1);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }

                        if (t.X < bmp.Width - 1)
                        {
                            Point pt = new Point(t.X + 1, t.Y);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }

                        if (t.Y < bmp.Height - 1)
                        {
                            Point pt = new Point(t.X, t.Y + 1);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }



                        // spreads out in a diagonal pattern
                        if (t.X > 1 && t.Y > 1)
                        {
                            Point pt = new Point(t.X - 1, t.Y - 1);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }

                        if (t.X < bmp.Width - 1 && t.Y > 1)
                        {
                            Point pt = new Point(t.X + 1, t.Y - 1);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }

                        if (t.X < bmp.Width - 1 && t.Y < bmp.Height - 1)
                        {
                            Point pt = new Point(t.X + 1, t.Y + 1);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }

                        if (t.X > 0 && t.Y < bmp.Height - 1)
                        {
                            Point pt = new Point(t.X - 1, t.Y + 1);

                            if (!markers[pt.X, pt.Y])
                            {
                                stack.Add(pt);
                                markers[pt.X, pt.Y] = true;
                            }
                        }
                    }
                }

                return results;
            }

        }
    }
}
