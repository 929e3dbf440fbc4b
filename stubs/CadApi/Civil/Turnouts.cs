// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): rail turnouts, holding the
// values the drawing file gives them (one configuration; the configuration name is not checked).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    public enum TurnoutSideType { Left, Right }

    public class Turnout : Entity
    {
        public string TurnoutModelName { get; set; }
        public TurnoutSideType TurnoutSide { get; set; }
        public ObjectId MainAlignmentId { get; set; }
        public ObjectId DivertedAlignmentId { get; set; }
        /// <summary>Critical point names, with their stations and locations in the same order.</summary>
        public List<string> CriticalPoints { get; set; } = new List<string>();
        public List<double> CriticalPointStations { get; set; } = new List<double>();
        public List<Point2d> CriticalPointLocations { get; set; } = new List<Point2d>();
        /// <summary>Custom parameter names, with their values in the same order.</summary>
        public List<string> CustomParameters { get; set; } = new List<string>();
        public List<string> CustomParameterValues { get; set; } = new List<string>();

        /// <summary>The turnouts whose main alignment is that one.</summary>
        public static ObjectIdCollection GetAllTurnoutIdsOnAlignment(ObjectId alignmentId) => new ObjectIdCollection(
            alignmentId.Database.ObjectsOf<Turnout>().Where(t => t.MainAlignmentId == alignmentId).Select(t => t.ObjectId));

        public string[] GetCustomParameters() => CustomParameters.ToArray();
        public object GetCustomParameterValue(string name) => CustomParameterValues[CustomParameters.IndexOf(name)];
        public ObjectId GetDivertedAlignmentId(string configuration) => DivertedAlignmentId;
        public IList<string> GetCriticalPoints(string configuration) => CriticalPoints;
        public double GetCriticalPointStation(string configuration, string name) => CriticalPointStations[CriticalPoints.IndexOf(name)];
        public Point2d GetCriticalPointLocation(string configuration, string name) => CriticalPointLocations[CriticalPoints.IndexOf(name)];
    }
}
