// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): points, vectors, segments and arcs,
// written from the plug-ins' calls; plain, real math.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Point2d Origin => new Point2d(0, 0);
        public Vector2d GetVectorTo(Point2d p) => new Vector2d(p.X - X, p.Y - Y);
        public double GetDistanceTo(Point2d p) => GetVectorTo(p).Length;
        public Point2d Add(Vector2d v) => new Point2d(X + v.X, Y + v.Y);
        public static Point2d operator +(Point2d p, Vector2d v) => p.Add(v);
        public static Point2d operator -(Point2d p, Vector2d v) => new Point2d(p.X - v.X, p.Y - v.Y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", X, Y);
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public Vector3d GetVectorTo(Point3d p) => new Vector3d(p.X - X, p.Y - Y, p.Z - Z);
        public double DistanceTo(Point3d p) => GetVectorTo(p).Length;
        public Point2d Convert2d() => new Point2d(X, Y);
        public Point3d Add(Vector3d v) => new Point3d(X + v.X, Y + v.Y, Z + v.Z);
        public static Point3d operator +(Point3d p, Vector3d v) => p.Add(v);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double Length => Math.Sqrt(X * X + Y * Y);
        /// <summary>Angle from the X axis, 0 to 2 pi.</summary>
        public double Angle { get { double a = Math.Atan2(Y, X); return a < 0 ? a + 2 * Math.PI : a; } }
        public Vector2d GetNormal() => new Vector2d(X / Length, Y / Length);
        public static Vector2d operator *(Vector2d v, double f) => new Vector2d(v.X * f, v.Y * f);
        /// <summary>The vector turned a quarter turn to the left.</summary>
        public Vector2d GetPerpendicularVector() => new Vector2d(-Y, X);
        /// <summary>Same or opposite direction; a zero vector is parallel to nothing.</summary>
        public bool IsParallelTo(Vector2d v) =>
            Length > 1e-12 && v.Length > 1e-12 && Math.Abs(X * v.Y - Y * v.X) <= 1e-9 * Length * v.Length;
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
    }

    public class LineSegment2d
    {
        public LineSegment2d(Point2d start, Point2d end) { StartPoint = start; EndPoint = end; }
        public Point2d StartPoint { get; }
        public Point2d EndPoint { get; }
        public double Length => StartPoint.GetDistanceTo(EndPoint);
    }

    /// <summary>A circular arc from a start point, an end point and a bulge (tan of a quarter of its angle).</summary>
    public class CircularArc2d
    {
        public CircularArc2d(Point2d start, Point2d end, double bulge)
        {
            StartPoint = start;
            EndPoint = end;
            double chord = start.GetDistanceTo(end), sweep = 4 * Math.Atan(bulge);
            Radius = chord / (2 * Math.Abs(Math.Sin(sweep / 2)));
            // The centre lies on the chord's perpendicular, to the left for a positive bulge.
            double h = Radius * Math.Cos(sweep / 2) * Math.Sign(bulge);
            Point2d mid = new Point2d((start.X + end.X) / 2, (start.Y + end.Y) / 2);
            Vector2d along = start.GetVectorTo(end);
            Center = new Point2d(mid.X - along.Y / chord * h, mid.Y + along.X / chord * h);
            IsClockWise = bulge < 0;
            Sweep = sweep;
        }
        public Point2d StartPoint { get; }
        public Point2d EndPoint { get; }
        public Point2d Center { get; }
        public double Radius { get; }
        public bool IsClockWise { get; }
        double Sweep { get; }

        /// <summary>numSample points evenly spaced along the arc, from its start to its end.</summary>
        public Point2dCollection GetSamplePoints(int numSample)
        {
            Point2dCollection points = new Point2dCollection();
            double a0 = Center.GetVectorTo(StartPoint).Angle;
            for (int i = 0; i < numSample; i++)
            {
                double a = a0 + Sweep * i / (numSample - 1);
                points.Add(new Point2d(Center.X + Radius * Math.Cos(a), Center.Y + Radius * Math.Sin(a)));
            }
            return points;
        }
    }

    public class Point2dCollection : List<Point2d> { }

    public class Point3dCollection : List<Point3d> { }
}
