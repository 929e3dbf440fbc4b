// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): sample lines, their sections
// and section views, and the offset labels placed on a view.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    public class SampleLineGroup : Entity
    {
        public ObjectId AlignmentId { get; set; }

        /// <summary>The sample lines whose Group is this one.</summary>
        public ObjectIdCollection GetSampleLineIds() =>
            new ObjectIdCollection(Database.ObjectsOf<SampleLine>().Where(s => s.GroupId == ObjectId).Select(s => s.ObjectId));
    }

    public class SampleLineVertex
    {
        public SampleLineVertex(Point3d location) { Location = location; }
        public Point3d Location { get; }
    }

    public class SampleLineVertexCollection : List<SampleLineVertex> { }

    public class SampleLine : Entity
    {
        public ObjectId GroupId { get; set; }
        public double Station { get; set; }
        /// <summary>The vertices in drawing XY: the left end, the centre on the alignment, the right end.</summary>
        public SampleLineVertexCollection Vertices { get; set; } = new SampleLineVertexCollection();

        public ObjectIdCollection GetSectionViewIds() =>
            new ObjectIdCollection(Database.ObjectsOf<SectionView>().Where(v => v.SampleLineId == ObjectId).Select(v => v.ObjectId));

        public ObjectIdCollection GetSectionIds() =>
            new ObjectIdCollection(Database.ObjectsOf<Section>().Where(s => s.SampleLineId == ObjectId).Select(s => s.ObjectId));

        /// <summary>The section of this sample line cut from that source (a surface).</summary>
        public ObjectId GetSectionId(ObjectId sourceId) =>
            Database.ObjectsOf<Section>().First(s => s.SampleLineId == ObjectId && s.SourceId == sourceId).ObjectId;
    }

    /// <summary>A section cut along a sample line: its points as offset,elevation, left to right.</summary>
    public class Section : Entity
    {
        public ObjectId SampleLineId { get; set; }
        public ObjectId SourceId { get; set; }
        public List<Point2d> Points { get; set; } = new List<Point2d>();

        internal double ElevationAt(double offset)
        {
            for (int i = 0; i + 1 < Points.Count; i++)
                if (offset >= Points[i].X && offset <= Points[i + 1].X)
                    return Points[i].Y + (Points[i + 1].Y - Points[i].Y) * (offset - Points[i].X) / (Points[i + 1].X - Points[i].X);
            throw new ArgumentException("The offset " + offset + " is outside the section.");
        }
    }

    /// <summary>A section view: drawing XY from its Location, which shows OffsetMin and ElevationMin, at scale 1.</summary>
    public class SectionView : Entity
    {
        public ObjectId SampleLineId { get; set; }
        public Point3d Location { get; set; }
        public double OffsetMin { get; set; }
        public double ElevationMin { get; set; }

        public bool FindOffsetAndElevationAtXY(double x, double y, ref double offset, ref double elevation)
        {
            offset = OffsetMin + x - Location.X;
            elevation = ElevationMin + y - Location.Y;
            return true;
        }

        public ObjectIdCollection GetSectionOffsetLabelGroupIds() =>
            new ObjectIdCollection(Database.ObjectsOf<SectionOffsetLabelGroup>().Where(g => g.SectionViewId == ObjectId).Select(g => g.ObjectId));
    }

    public class LabelGroupSubEntity
    {
        internal LabelGroupSubEntity(Point3d labelLocation) { LabelLocation = labelLocation; }
        public Point3d LabelLocation { get; }
    }

    public class SectionOffsetLabelGroup : Entity
    {
        public ObjectId SectionViewId { get; set; }
        public ObjectId SectionId { get; set; }
        public List<LabelGroupSubEntity> SubEntities { get; } = new List<LabelGroupSubEntity>();
        public int SubEntityCount => SubEntities.Count;

        /// <summary>Labels the section at every multiple of the interval along it, placed on the view.</summary>
        public static ObjectId CreateMajor(ObjectId sectionViewId, ObjectId sectionId, double interval)
        {
            SectionView view = (SectionView)sectionViewId.GetObject(OpenMode.ForRead);
            Section section = (Section)sectionId.GetObject(OpenMode.ForRead);
            SectionOffsetLabelGroup group = new SectionOffsetLabelGroup { SectionViewId = sectionViewId, SectionId = sectionId };
            double first = section.Points.First().X, last = section.Points.Last().X;
            for (double offset = Math.Ceiling(first / interval) * interval; offset <= last; offset += interval)
                group.SubEntities.Add(new LabelGroupSubEntity(new Point3d(view.Location.X + offset - view.OffsetMin,
                    view.Location.Y + section.ElevationAt(offset) - view.ElevationMin, 0)));
            return view.Database.Add(group);
        }
    }
}
