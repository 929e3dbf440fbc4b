// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): alignments.
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Civil.DatabaseServices
{
    public class Alignment : Entity
    {
        /// <summary>The sample line groups whose Alignment is this one.</summary>
        public ObjectIdCollection GetSampleLineGroupIds() =>
            new ObjectIdCollection(Database.ObjectsOf<SampleLineGroup>().Where(g => g.AlignmentId == ObjectId).Select(g => g.ObjectId));
    }
}
