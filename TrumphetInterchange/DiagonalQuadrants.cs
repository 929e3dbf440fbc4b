using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices;

namespace TrumphetInterchange
{
    /// <summary>
    /// A point in each of the four quadrants that the two parent roads make where they cross:
    /// from the crossing, along the first road (+ in quadrants 1 and 4, - in 2 and 3) and along
    /// the second road (+ in 1 and 2, - in 3 and 4), each by half the shortest way from the
    /// crossing to a road's end. Worked out when a point is asked for.
    /// </summary>
    class DiagonalQuadrants
    {
        readonly Alignment first, second;

        public DiagonalQuadrants(Alignment first, Alignment second)
        {
            this.first = first;
            this.second = second;
        }

        public Point3d PointOnQuadrant1 => PointOn(1, 1);
        public Point3d PointOnQuadrant2 => PointOn(-1, 1);
        public Point3d PointOnQuadrant3 => PointOn(-1, -1);
        public Point3d PointOnQuadrant4 => PointOn(1, -1);

        Point3d PointOn(int alongFirst, int alongSecond)
        {
            Point3dCollection points = new Point3dCollection();
            first.IntersectWith(second, Intersect.OnBothOperands, points, IntPtr.Zero, IntPtr.Zero);
            Point3d crossing = points[0];
            double station1 = 0, station2 = 0, offset = 0;
            first.StationOffset(crossing.X, crossing.Y, ref station1, ref offset);
            second.StationOffset(crossing.X, crossing.Y, ref station2, ref offset);
            double distance = Math.Min(
                Math.Min(station1 - first.StartingStation, first.EndingStation - station1),
                Math.Min(station2 - second.StartingStation, second.EndingStation - station2)) / 2;
            Vector2d d1 = Direction(first, station1), d2 = Direction(second, station2);
            return new Point3d(crossing.X + (d1.X * alongFirst + d2.X * alongSecond) * distance,
                crossing.Y + (d1.Y * alongFirst + d2.Y * alongSecond) * distance, 0);
        }

        /// <summary>The unit direction of the road's entity at the station (an arc's by its chord).</summary>
        static Vector2d Direction(Alignment road, double station)
        {
            foreach (AlignmentEntity entity in road.Entities)
                if (entity.StartStation <= station && station <= entity.EndStation)
                    return entity.StartPoint.GetVectorTo(entity.EndPoint).GetNormal();
            throw new ArgumentException("The station " + station + " is not on " + road.Name + ".");
        }
    }
}
