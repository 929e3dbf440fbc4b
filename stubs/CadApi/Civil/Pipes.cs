// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): pipe networks and their
// parts, holding the values the drawing file gives them.
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    public class Entity : Autodesk.AutoCAD.DatabaseServices.Entity
    {
        public string Name { get; set; }
    }

    public class Network : Entity
    {
        /// <summary>The pipes whose Network is this one.</summary>
        public ObjectIdCollection GetPipeIds() =>
            new ObjectIdCollection(Database.ObjectsOf<Pipe>().Where(p => p.NetworkId == ObjectId).Select(p => p.ObjectId));
    }

    public class Part : Entity
    {
        public ObjectId NetworkId { get; set; }

        /// <summary>The profile views holding a profile view part of this part.</summary>
        public ObjectIdCollection GetProfileViewsDisplayingMe() => new ObjectIdCollection(Database.ObjectsOf<ProfileViewPart>()
            .Where(p => p.ModelPartId == ObjectId).Select(p => p.ProfileViewId).Distinct());
    }

    public class Pipe : Part
    {
        public double OuterDiameterOrWidth { get; set; }
        public double InnerDiameterOrWidth { get; set; }
        public double Length2DToInsideEdge { get; set; }
        public double Slope { get; set; }
        public double CoverOfStartPoint { get; set; }
        public double CoverOfEndpoint { get; set; }
        public double WallThickness { get; set; }
        /// <summary>Centre-line ends; stations along the reference alignment.</summary>
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public double StartStation { get; set; }
        public double EndStation { get; set; }
        public string RefAlignmentName { get; set; }
    }

    /// <summary>A pressure pipe: centre-line ends and their stations along the reference alignment.</summary>
    public class PressurePipe : Part
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public double StartStation { get; set; }
        public double EndStation { get; set; }
        public double InnerDiameter { get; set; }
        public double StartElevation => StartPoint.Z;
        public double EndElevation => EndPoint.Z;
    }
}
