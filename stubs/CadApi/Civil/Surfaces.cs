// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): surfaces. A TIN surface is
// its points and triangles as the drawing file lists them; its elevation at a point is
// interpolated inside the triangle holding it.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    public abstract class Surface : Entity
    {
        public abstract double FindElevationAtXY(double x, double y);
    }

    public class TinSurface : Surface
    {
        /// <summary>x,y,z;x,y,z;...</summary>
        public List<Point3d> Points { get; set; } = new List<Point3d>();
        /// <summary>Three point indexes a triangle: 0;1;2;0;2;3;...</summary>
        public List<int> Triangles { get; set; } = new List<int>();

        /// <summary>Linear inside the triangle that holds the point; throws outside all of them.</summary>
        public override double FindElevationAtXY(double x, double y)
        {
            for (int t = 0; t + 2 < Triangles.Count; t += 3)
            {
                Point3d a = Points[Triangles[t]], b = Points[Triangles[t + 1]], c = Points[Triangles[t + 2]];
                double den = (b.Y - c.Y) * (a.X - c.X) + (c.X - b.X) * (a.Y - c.Y);
                double u = ((b.Y - c.Y) * (x - c.X) + (c.X - b.X) * (y - c.Y)) / den;
                double v = ((c.Y - a.Y) * (x - c.X) + (a.X - c.X) * (y - c.Y)) / den;
                if (u >= -1e-9 && v >= -1e-9 && u + v <= 1 + 1e-9) return u * a.Z + v * b.Z + (1 - u - v) * c.Z;
            }
            throw new ArgumentException("The point " + x + "," + y + " is outside the surface " + Name + ".");
        }
    }
}
