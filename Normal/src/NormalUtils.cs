/*
 * Small static vector helpers: one combines edge directions into a node normal for Normaller, and
 * the other converts radians to degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;


namespace Normal
{
    public static class NormalUtils
    {
        public static Vector3d GenerateNVector(List<Vector3d> vectorList)
        {
            List<double> xAxis = new List<double>();
            List<double> yAxis = new List<double>();
            List<double> zAxis = new List<double>();
            for (int i = 0; i < vectorList.Count(); i++)
            {
                double xAxisValue = vectorList[i].X;
                double yAxisValue = vectorList[i].Y;
                double zAxisValue = vectorList[i].Z;
                xAxis.Add(xAxisValue);
                yAxis.Add(yAxisValue);
                zAxis.Add(zAxisValue);

            }
            double sumX = xAxis.Sum();
            double sumY = yAxis.Sum();
            double sumZ = zAxis.Sum();
            // Negating the component sums gives a vector opposite the combined edge directions; an
            // empty list sums to zero and yields the zero vector.
            return new Vector3d(-sumX, -sumY, -sumZ);
        }

        public static double ConvertToDegrees(double angle)
        {
            // For example, an angle of Math.PI / 2 returns 90.
            return angle * 180.0 / Math.PI;
        }
    }
}
