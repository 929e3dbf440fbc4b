// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): pipe networks and their
// parts, holding the values the drawing file gives them.
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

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
    }
}
