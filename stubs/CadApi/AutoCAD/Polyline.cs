// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices.Polyline): vertices with bulges.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum SegmentType { Line = 0, Arc = 1, Coincident = 2, Point = 3, Empty = 4 }

    public class Curve : Entity
    {
        public virtual Point3d StartPoint { get; set; }
        public virtual Point3d EndPoint { get; set; }
    }

    public class Polyline : Curve
    {
        /// <summary>The vertices, as the drawing file lists them (x,y;x,y;...).</summary>
        public List<Point2d> Vertices { get; set; } = new List<Point2d>();
        /// <summary>One bulge a vertex; a missing one is 0 (a straight segment).</summary>
        public List<double> Bulges { get; set; } = new List<double>();

        public int NumberOfVertices => Vertices.Count;
        public override Point3d StartPoint => Point(0);
        public override Point3d EndPoint => Point(Vertices.Count - 1);

        /// <summary>
        /// The start and end widths are ignored here, unlike AutoCAD, where each segment keeps
        /// them.
        /// </summary>
        public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth)
        {
            while (Bulges.Count < Vertices.Count) Bulges.Add(0);
            Vertices.Insert(index, point);
            Bulges.Insert(index, bulge);
        }

        public double GetBulgeAt(int index) => index < Bulges.Count ? Bulges[index] : 0;
        public Point2d GetPoint2dAt(int index) => Vertices[index];
        Point3d Point(int index) => new Point3d(Vertices[index].X, Vertices[index].Y, 0);

        public SegmentType GetSegmentType(int index) =>
            index >= Vertices.Count - 1 ? SegmentType.Empty : GetBulgeAt(index) == 0 ? SegmentType.Line : SegmentType.Arc;
        public LineSegment2d GetLineSegment2dAt(int index) => new LineSegment2d(Vertices[index], Vertices[index + 1]);
        public CircularArc2d GetArcSegment2dAt(int index) => new CircularArc2d(Vertices[index], Vertices[index + 1], GetBulgeAt(index));
    }
}
