/*
 * Static helpers that add or subtract two points one coordinate at a time, for float and integer
 * points alike; each returns a new point and leaves its arguments unchanged.
 */
using System.Drawing;

namespace Math3
{
    public class classMath3
    {
        public static PointF AddTwoPointFs(PointF ptfA, PointF ptfB)
        {
            return new PointF(ptfA.X + ptfB.X, ptfA.Y + ptfB.Y);
        }

        /// <summary>
        /// Returns ptfA less ptfB.
        /// </summary>
        public static PointF SubTwoPointFs(PointF ptfA, PointF ptfB)
        {
            return new PointF(ptfA.X - ptfB.X, ptfA.Y - ptfB.Y);
        }

        public static Point AddTwoPoints(Point ptA, Point ptB)
        {
            return new Point(ptA.X + ptB.X, ptA.Y + ptB.Y);
        }
    }
}
