// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): labels and label groups,
// holding what they are made with and the texts of their labels.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Civil.DatabaseServices
{
    public class LabelGroup : Entity
    {
        public List<string> Texts { get; set; } = new List<string>();

        /// <summary>Adds one block reference holding the labels' texts.</summary>
        public void Explode(DBObjectCollection entitySet) => entitySet.Add(new BlockReference { Texts = new List<string>(Texts) });
    }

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
