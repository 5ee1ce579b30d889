using System;
using System.Drawing;

namespace Math3
{
    /// <summary>
    /// A point held as an angle and a distance from an origin.
    /// </summary>
    public class classRadialCoordinate
    {
        private double dblRadians = 0;
        private double dblMagnitude = 0;

        public double Radians
        {
            get { return dblRadians; }
            set { dblRadians = value; }
        }

        public double Magnitude
        {
            get { return dblMagnitude; }
        }

        /// <summary>
        /// The point is taken relative to the origin.
        /// </summary>
        public classRadialCoordinate(PointF ptf)
        {
            dblRadians = Math.Atan2(ptf.Y, ptf.X);
            dblMagnitude = Math.Sqrt(ptf.X * ptf.X + ptf.Y * ptf.Y);
        }

        public classRadialCoordinate(Point pt) : this(new PointF(pt.X, pt.Y)) { }

        /// <summary>
        /// The point is taken relative to ptfCenter.
        /// </summary>
        public classRadialCoordinate(PointF ptfCenter, PointF ptf) : this(classMath3.SubTwoPointFs(ptf, ptfCenter)) { }

        public classRadialCoordinate(Point ptCenter, Point pt) : this(new PointF(ptCenter.X, ptCenter.Y), new PointF(pt.X, pt.Y)) { }

        public classRadialCoordinate(double radians, double magnitude)
        {
            dblRadians = radians;
            dblMagnitude = magnitude;
        }

        public PointF toPointF()
        {
            return new PointF((float)(dblMagnitude * Math.Cos(dblRadians)), (float)(dblMagnitude * Math.Sin(dblRadians)));
        }

        /// <summary>
        /// The nearest whole point.
        /// </summary>
        public Point toPoint()
        {
            return new Point((int)Math.Round(dblMagnitude * Math.Cos(dblRadians)), (int)Math.Round(dblMagnitude * Math.Sin(dblRadians)));
        }
    }
}
