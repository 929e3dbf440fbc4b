// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): alignments, as a chain of
// lines and arcs (vertices with bulges, as a polyline).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil
{
    public enum AlignmentEntityType { Line, Arc }
}

namespace Autodesk.Civil.DatabaseServices
{
    public class Alignment : Entity
    {
        public List<Point2d> Vertices { get; set; } = new List<Point2d>();
        /// <summary>One bulge a vertex; a missing one is 0 (a line).</summary>
        public List<double> Bulges { get; set; } = new List<double>();
        public double StartingStation { get; set; }
        public double ReferencePointStation { get; set; }

        /// <summary>One line or arc a pair of vertices.</summary>
        public AlignmentEntityCollection Entities
        {
            get
            {
                AlignmentEntityCollection entities = new AlignmentEntityCollection();
                for (int i = 0; i + 1 < Vertices.Count; i++)
                {
                    double bulge = i < Bulges.Count ? Bulges[i] : 0;
                    entities.Add(bulge == 0 ? new AlignmentEntity()
                        : new AlignmentArc { Radius = new CircularArc2d(Vertices[i], Vertices[i + 1], bulge).Radius });
                }
                return entities;
            }
        }

        /// <summary>The profiles whose Alignment is this one.</summary>
        public ObjectIdCollection GetProfileIds() =>
            new ObjectIdCollection(Database.ObjectsOf<Profile>().Where(p => p.AlignmentId == ObjectId).Select(p => p.ObjectId));

        /// <summary>The sample line groups whose Alignment is this one.</summary>
        public ObjectIdCollection GetSampleLineGroupIds() =>
            new ObjectIdCollection(Database.ObjectsOf<SampleLineGroup>().Where(g => g.AlignmentId == ObjectId).Select(g => g.ObjectId));
    }

    public class AlignmentEntityCollection : List<AlignmentEntity> { }

    public class AlignmentEntity
    {
        public virtual AlignmentEntityType EntityType => AlignmentEntityType.Line;
    }

    public class AlignmentArc : AlignmentEntity
    {
        public override AlignmentEntityType EntityType => AlignmentEntityType.Arc;
        public double Radius { get; set; }
    }
}
