// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): surfaces. A TIN surface is
// the triangles the drawing file lists; its elevation at a point interpolates in the triangle
// holding the point.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    public class Surface : Entity
    {
        public virtual double FindElevationAtXY(double x, double y) => throw new InvalidOperationException("No surface data.");
    }

    public class TinSurface : Surface
    {
        /// <summary>The triangles' corners, three points a triangle: x,y,z;x,y,z;x,y,z;...</summary>
        public List<Point3d> Triangles { get; set; } = new List<Point3d>();

        public override double FindElevationAtXY(double x, double y)
        {
            for (int i = 0; i + 2 < Triangles.Count; i += 3)
            {
                Point3d a = Triangles[i], b = Triangles[i + 1], c = Triangles[i + 2];
                double d = (b.Y - c.Y) * (a.X - c.X) + (c.X - b.X) * (a.Y - c.Y);
                double u = ((b.Y - c.Y) * (x - c.X) + (c.X - b.X) * (y - c.Y)) / d;
                double v = ((c.Y - a.Y) * (x - c.X) + (a.X - c.X) * (y - c.Y)) / d;
                const double tolerance = -1e-9;
                if (u >= tolerance && v >= tolerance && 1 - u - v >= tolerance) return u * a.Z + v * b.Z + (1 - u - v) * c.Z;
            }
            throw new ArgumentException("The point " + x + "," + y + " is outside the surface.");
        }
    }
}
