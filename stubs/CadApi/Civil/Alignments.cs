// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): alignments as a chain of
// lines and circular arcs, their stations, connected alignments and alignments from polylines.
// Plain: no spirals; a connected alignment is a line along each parent joined by one arc.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil
{
    public enum AlignmentEntityType { Line, Arc }

    public enum CurbReturnCurveGroupType
    {
        Standalone, CompoundCurveCurve, SpiralCurveSpiral, YArc, YCCCirc, YCurve, ArcOnly,
        ClothoidArcClothoid, ClothoidArcParamR
    }

    public enum SpiralType
    {
        Clothoid, SineHalfWave, JapaneseCubic, Bloss, CubicParabola, Sinusoidal, BiQuadratic, NSWCubic,
        HalfWaveLenDimnTanCurve, OffsetClothoid, OffsetHalfWaveLenDimnTanCurve, OffsetHalfWaveLenDimnTanCurve2,
        OffsetHalfWaveLenDimnTangent, OffsetHalfWaveLenDimnTangent2, OffsetInfinitySpiral, OffsetCubic,
        OffsetSinusoidal, OffsetBloss, OffsetSineHalfWave, OffsetJapaneseCubic, OffsetCubicParabola,
        OffsetBiQuadratic, OffsetInvalidSpiralType, Invalid
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }
}

namespace Autodesk.Civil.DatabaseServices
{
    public enum StationTypes { All, Regen, GeometryPoint, Major, Minor }
    public enum CurveParamType { Radius, Length }
    public enum CurveType { Compound, Reverse }

    public class Alignment : Entity
    {
        AlignmentEntityCollection entities;

        /// <summary>The chain's points as the drawing file lists them (x,y;x,y;...).</summary>
        public List<Point2d> Vertices { get; set; } = new List<Point2d>();
        /// <summary>One bulge a vertex (0 or missing: a line to the next vertex).</summary>
        public List<double> Bulges { get; set; } = new List<double>();
        public double StartingStation { get; set; }
        public double ReferencePointStation { get; set; }
        public ObjectId SiteId { get; set; }
        public string SiteName { get; set; }
        public ObjectId LayerId { get; set; }
        public string Layer { get; set; }
        public ObjectId StyleId { get; set; }
        public ObjectId LabelSetStyleId { get; set; }
        public string CriteriaFileName { get; set; }
        public DesignSpeedCollection DesignSpeeds { get; } = new DesignSpeedCollection();
        public string StyleName => (StyleId.GetObject(OpenMode.ForRead) as Styles.StyleBase)?.Name;
        public AlignmentEntityCollection Entities => entities ?? (entities = new AlignmentEntityCollection(this));
        public double EndingStation => Entities.Count == 0 ? StartingStation : Entities.Last().EndStation;

        public ObjectIdCollection GetProfileIds() =>
            new ObjectIdCollection(Database.ObjectsOf<Profile>().Where(p => p.AlignmentId == ObjectId).Select(p => p.ObjectId));
        public ObjectIdCollection GetProfileViewIds() =>
            new ObjectIdCollection(Database.ObjectsOf<ProfileView>().Where(v => v.AlignmentId == ObjectId).Select(v => v.ObjectId));
        public ObjectIdCollection GetSampleLineGroupIds() =>
            new ObjectIdCollection(Database.ObjectsOf<SampleLineGroup>().Where(g => g.AlignmentId == ObjectId).Select(g => g.ObjectId));

        /// <summary>The station of the nearest point of the chain, and the offset there (right positive).</summary>
        public void StationOffset(double easting, double northing, ref double station, ref double offset)
        {
            Point2d p = new Point2d(easting, northing);
            double best = double.MaxValue;
            foreach (AlignmentEntity e in Entities)
            {
                double along = e.Project(p);
                Point2d q = e.PointAt(along);
                double distance = q.GetDistanceTo(p);
                if (distance >= best) continue;
                best = distance;
                station = e.StartStation + along;
                Vector2d d = e.DirectionAt(along), v = q.GetVectorTo(p);
                offset = d.Y * v.X - d.X * v.Y;
            }
        }

        /// <summary>The point at a station, moved by an offset to the right, and the direction there.</summary>
        internal Point2d PointAt(double station, double offset, out Vector2d direction)
        {
            AlignmentEntity e = Entities.LastOrDefault(x => x.StartStation <= station) ?? Entities.First();
            double along = Math.Max(0, Math.Min(e.Length, station - e.StartStation));
            direction = e.DirectionAt(along);
            Point2d p = e.PointAt(along);
            return new Point2d(p.X + direction.Y * offset, p.Y - direction.X * offset);
        }

        /// <summary>Where the two chains cross (arcs taken as 16 chords each).</summary>
        public void IntersectWith(Autodesk.AutoCAD.DatabaseServices.Entity entity, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            List<Point2d> a = Entities.Chords(), b = ((Alignment)entity).Entities.Chords();
            for (int i = 0; i + 1 < a.Count; i++)
                for (int j = 0; j + 1 < b.Count; j++)
                {
                    Vector2d r = a[i].GetVectorTo(a[i + 1]), s = b[j].GetVectorTo(b[j + 1]), w = a[i].GetVectorTo(b[j]);
                    double den = r.X * s.Y - r.Y * s.X;
                    if (Math.Abs(den) < 1e-12) continue;
                    double t = (w.X * s.Y - w.Y * s.X) / den, u = (w.X * r.Y - w.Y * r.X) / den;
                    // The intersectType argument and both graphics markers are ignored here: t and
                    // u are held to 0..1, so ExtendThis, ExtendArgument and ExtendBoth find only
                    // crossings that lie on both chains, unlike AutoCAD, where those options
                    // extend the named operands; crossings on arcs are found on 16 chords, so they
                    // are only near the true arc.
                    if (t < -1e-9 || t > 1 + 1e-9 || u < -1e-9 || u > 1 + 1e-9) continue;
                    Point3d x = new Point3d(a[i].X + r.X * t, a[i].Y + r.Y * t, 0);
                    if (!points.Any(p => p.DistanceTo(x) < 1e-6)) points.Add(x);
                }
        }

        public Station[] GetStationSet(StationTypes type) => GetStationSet(type, 0);

        /// <summary>The geometry points, and for All every multiple of the interval, in order.</summary>
        public Station[] GetStationSet(StationTypes type, double interval)
        {
            SortedSet<double> stations = new SortedSet<double>();
            foreach (AlignmentEntity e in Entities) { stations.Add(e.StartStation); stations.Add(e.EndStation); }
            if (type == StationTypes.All && interval > 0)
                for (double s = Math.Ceiling(StartingStation / interval) * interval; s < EndingStation; s += interval) stations.Add(Math.Round(s, 9));
            List<Station> set = new List<Station>();
            foreach (double s in stations)
                if (set.Count == 0 || s - set.Last().RawStation > 1e-9)
                    set.Add(new Station { RawStation = s, Location = PointAt(s, 0, out _) });
            return set.ToArray();
        }

        /// <summary>Lines along each parent at its station and offset, joined by one arc of the radius
        /// (larger when the two points are further apart than its diameter).</summary>
        public static ObjectId CreateConnectedAlignment(string name, ObjectId siteId, ObjectId layerId, ObjectId styleId, ObjectId labelSetId, ConnectedAlignmentParams parameters)
        {
            // CurveGroupType, SpiralDefinition, the spiral lengths and the Arc radii and lengths
            // are never read in this stub, unlike Civil 3D, which builds the curve group that
            // these parameters describe.
            Alignment incoming = (Alignment)parameters.IncomingParentAlignmentId.GetObject(OpenMode.ForRead);
            Alignment outgoing = (Alignment)parameters.OutgoingParentAlignmentId.GetObject(OpenMode.ForRead);
            Point2d pin = incoming.PointAt(parameters.IncomingParentAlignmentStation, parameters.OffsetIn, out Vector2d uin);
            Point2d pout = outgoing.PointAt(parameters.OutgoingParentAlignmentStation, parameters.OffsetOut, out Vector2d uout);
            Vector2d chord = pin.GetVectorTo(pout);
            double radius = Math.Max(parameters.CurveRadius, chord.Length / 2);
            double sweep = 2 * Math.Asin(Math.Min(1, chord.Length / (2 * radius)));
            if (parameters.GreaterThan180) sweep = 2 * Math.PI - sweep;
            // The turn whose start direction lies closer to the incoming parent's.
            double turn = Math.Cos(chord.Angle - sweep / 2 - uin.Angle) >= Math.Cos(chord.Angle + sweep / 2 - uin.Angle) ? 1 : -1;
            Alignment alignment = new Alignment { Name = name, SiteId = siteId, LayerId = layerId, StyleId = styleId, LabelSetStyleId = labelSetId };
            if (parameters.ConnectionOverlapLengthIn > 0)
                alignment.Add(pin - uin * parameters.ConnectionOverlapLengthIn, 0);
            alignment.Add(pin, turn * Math.Tan(sweep / 4));
            alignment.Add(pout, 0);
            if (parameters.ConnectionOverlapLengthOut > 0)
                alignment.Add(pout + uout * parameters.ConnectionOverlapLengthOut, 0);
            return incoming.Database.Add(alignment);
        }

        /// <summary>An alignment along the polyline's segments.</summary>
        public static ObjectId Create(CivilDocument civilDocument, PolylineOptions polylineOptions, string alignmentName, string siteName, string layerName, string styleName, string labelSetName)
        {
            Polyline polyline = polylineOptions.PlineId.GetObject(OpenMode.ForRead) as Polyline
                ?? throw new ArgumentException("No polyline to create the alignment from.");
            Alignment alignment = new Alignment
            {
                Name = alignmentName, SiteName = siteName, Layer = layerName, StyleId = civilDocument.Styles.AlignmentStyles.Named(styleName),
                LabelSetStyleId = civilDocument.Styles.LabelSetStyles.AlignmentLabelSetStyles.Named(labelSetName)
            };
            for (int i = 0; i < polyline.NumberOfVertices; i++) alignment.Add(polyline.GetPoint2dAt(i), polyline.GetBulgeAt(i));
            return polyline.Database.Add(alignment);
        }

        void Add(Point2d vertex, double bulge)
        {
            Vertices.Add(vertex);
            Bulges.Add(bulge);
        }
    }

    public class ConnectedAlignmentParams
    {
        public ObjectId IncomingParentAlignmentId { get; set; }
        public ObjectId OutgoingParentAlignmentId { get; set; }
        public double IncomingParentAlignmentStation { get; set; }
        public double OutgoingParentAlignmentStation { get; set; }
        public double OffsetIn { get; set; }
        public double OffsetOut { get; set; }
        public double ConnectionOverlapLengthIn { get; set; }
        public double ConnectionOverlapLengthOut { get; set; }
        public double CurveRadius { get; set; }
        public bool GreaterThan180 { get; set; }
        public CurbReturnCurveGroupType CurveGroupType { get; set; }
        public SpiralType SpiralDefinition { get; set; }
        public double SpiralInLength { get; set; }
        public double SpiralOutLength { get; set; }
        public double ArcInRadius { get; set; }
        public double ArcInLength { get; set; }
        public double ArcMiddleRadius { get; set; }
        public double ArcOutRadius { get; set; }
        public double ArcOutLength { get; set; }
    }

    public class PolylineOptions
    {
        public ObjectId PlineId { get; set; }
    }

    public class Station
    {
        public double RawStation { get; internal set; }
        public Point2d Location { get; internal set; }
    }

    public class DesignSpeed
    {
        public double Station { get; internal set; }
        public double Value { get; internal set; }
    }

    public class DesignSpeedCollection : List<DesignSpeed>
    {
        public DesignSpeed Add(double station, double value)
        {
            DesignSpeed speed = new DesignSpeed { Station = station, Value = value };
            Add(speed);
            return speed;
        }
    }

    /// <summary>A line or arc of an alignment; its id stays when curves are added.</summary>
    public abstract class AlignmentEntity
    {
        public int EntityId { get; internal set; }
        public Point2d StartPoint { get; internal set; }
        public Point2d EndPoint { get; internal set; }
        public double StartStation { get; internal set; }
        public double EndStation => StartStation + Length;
        public abstract double Length { get; }
        public AlignmentEntityType EntityType => this is AlignmentArc ? AlignmentEntityType.Arc : AlignmentEntityType.Line;
        internal abstract double Bulge { get; }
        internal abstract Point2d PointAt(double along);
        internal abstract Vector2d DirectionAt(double along);
        /// <summary>The distance along the entity of the nearest point to p.</summary>
        internal abstract double Project(Point2d p);
    }

    public class AlignmentLine : AlignmentEntity
    {
        public Point2d PassThroughPoint1 => StartPoint;
        public override double Length => StartPoint.GetDistanceTo(EndPoint);
        internal override double Bulge => 0;
        internal override Vector2d DirectionAt(double along) => StartPoint.GetVectorTo(EndPoint).GetNormal();
        internal override Point2d PointAt(double along) => StartPoint + DirectionAt(0) * along;
        internal override double Project(Point2d p)
        {
            Vector2d d = DirectionAt(0), v = StartPoint.GetVectorTo(p);
            return Math.Max(0, Math.Min(Length, d.X * v.X + d.Y * v.Y));
        }
    }

    public class AlignmentArc : AlignmentEntity
    {
        internal double sweep;
        CircularArc2d Arc => new CircularArc2d(StartPoint, EndPoint, Bulge);
        public double Radius => Arc.Radius;
        public bool Clockwise => sweep < 0;
        public Point2d CenterPoint => Arc.Center;
        public override double Length => Radius * Math.Abs(sweep);
        internal override double Bulge => Math.Tan(sweep / 4);
        double StartAngle => CenterPoint.GetVectorTo(StartPoint).Angle;
        internal override Point2d PointAt(double along)
        {
            double a = StartAngle + Math.Sign(sweep) * along / Radius;
            return new Point2d(CenterPoint.X + Radius * Math.Cos(a), CenterPoint.Y + Radius * Math.Sin(a));
        }
        internal override Vector2d DirectionAt(double along)
        {
            double a = StartAngle + Math.Sign(sweep) * along / Radius;
            return new Vector2d(-Math.Sin(a), Math.Cos(a)) * Math.Sign(sweep);
        }
        internal override double Project(Point2d p)
        {
            double a = (CenterPoint.GetVectorTo(p).Angle - StartAngle) * Math.Sign(sweep);
            a = (a % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
            if (a <= Math.Abs(sweep)) return a * Radius;
            return a - Math.Abs(sweep) < 2 * Math.PI - a ? Length : 0;
        }
    }

    public class AlignmentEntityCollection : IEnumerable<AlignmentEntity>
    {
        readonly Alignment alignment;
        readonly List<AlignmentEntity> entities = new List<AlignmentEntity>();

        internal AlignmentEntityCollection(Alignment alignment)
        {
            this.alignment = alignment;
            for (int i = 0; i + 1 < alignment.Vertices.Count; i++)
            {
                double bulge = i < alignment.Bulges.Count ? alignment.Bulges[i] : 0;
                AlignmentEntity e = bulge == 0 ? new AlignmentLine() : (AlignmentEntity)new AlignmentArc { sweep = 4 * Math.Atan(bulge) };
                e.StartPoint = alignment.Vertices[i];
                e.EndPoint = alignment.Vertices[i + 1];
                e.EntityId = entities.Count + 1;
                entities.Add(e);
            }
            Restation();
        }

        public int Count => entities.Count;
        public AlignmentEntity this[int index] => entities[index];

        /// <summary>An arc of the radius between two lines that meet: both are cut back by its tangent length.</summary>
        public AlignmentArc AddFreeCurve(int previousEntityId, int nextEntityId, double parameter, CurveParamType parameterType, bool greaterThan180, CurveType curveType)
        {
            AlignmentLine previous = entities.FirstOrDefault(e => e.EntityId == previousEntityId) as AlignmentLine;
            AlignmentLine next = entities.FirstOrDefault(e => e.EntityId == nextEntityId) as AlignmentLine;
            if (previous == null || next == null || previous.EndPoint.GetDistanceTo(next.StartPoint) > 1e-6)
                throw new ArgumentException("The entities " + previousEntityId + " and " + nextEntityId + " are not two lines that meet.");
            Vector2d d1 = previous.DirectionAt(0), d2 = next.DirectionAt(0);
            double deflection = Math.Atan2(d1.X * d2.Y - d1.Y * d2.X, d1.X * d2.X + d1.Y * d2.Y);
            // This stub always treats parameter as a radius and ignores curveType and
            // greaterThan180, unlike Civil 3D, where CurveParamType.Length makes parameter the
            // curve's length.
            double tangent = parameter * Math.Tan(Math.Abs(deflection) / 2);
            if (tangent >= previous.Length || tangent >= next.Length)
                throw new ArgumentException("The radius is too large for the lines.");
            AlignmentArc arc = new AlignmentArc { sweep = deflection, EntityId = entities.Max(e => e.EntityId) + 1 };
            arc.StartPoint = previous.EndPoint = previous.EndPoint - d1 * tangent;
            arc.EndPoint = next.StartPoint = next.StartPoint + d2 * tangent;
            entities.Insert(entities.IndexOf(next), arc);
            Restation();
            alignment.Vertices = entities.Select(e => e.StartPoint).Concat(new[] { entities.Last().EndPoint }).ToList();
            alignment.Bulges = entities.Select(e => e.Bulge).Concat(new[] { 0.0 }).ToList();
            return arc;
        }

        void Restation()
        {
            double station = alignment.StartingStation;
            foreach (AlignmentEntity e in entities) { e.StartStation = station; station += e.Length; }
        }

        /// <summary>The chain as points, each arc as 16 chords.</summary>
        internal List<Point2d> Chords()
        {
            List<Point2d> points = new List<Point2d>();
            foreach (AlignmentEntity e in entities)
            {
                int n = e is AlignmentArc ? 16 : 1;
                for (int i = points.Count == 0 ? 0 : 1; i <= n; i++) points.Add(e.PointAt(e.Length * i / n));
            }
            return points;
        }

        public IEnumerator<AlignmentEntity> GetEnumerator() => entities.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
