// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): labels, holding what they
// are made with.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Civil.DatabaseServices
{
    public class StationElevationLabel : Entity
    {
        public ObjectId ProfileViewId { get; set; }
        public ObjectId StyleId { get; set; }
        public ObjectId MarkerStyleId { get; set; }
        public double Station { get; set; }
        public double Elevation { get; set; }

        public static ObjectId Create(ObjectId profileViewId, ObjectId labelStyleId, ObjectId markerStyleId, double station, double elevation) =>
            profileViewId.Database.Add(new StationElevationLabel
            {
                ProfileViewId = profileViewId, StyleId = labelStyleId, MarkerStyleId = markerStyleId, Station = station, Elevation = elevation
            });
    }
}
