// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): profiles and their PVIs,
// profile views and their band sets. Plain: a profile's elevation interpolates its PVIs linearly;
// a profile from a surface samples the surface along the alignment.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices.Styles;

namespace Autodesk.Civil.DatabaseServices
{
    public enum ProfileType { EG, FG, CurbReturn, File, OffsetProfile, QuickProfile }
    public enum ElevationRangeType { Automatic, UserSpecified }

    public class Profile : Entity
    {
        public ObjectId AlignmentId { get; set; }
        public ProfileType ProfileType { get; set; } = ProfileType.FG;
        public ObjectId StyleId { get; set; }

        /// <summary>The PVIs whose Profile is this one (drawing file: ProfilePVI V1 Profile=P1 Station=.. Elevation=..), by station.</summary>
        public ProfilePVICollection PVIs
        {
            get
            {
                ProfilePVICollection pvis = new ProfilePVICollection();
                pvis.AddRange(Database.ObjectsOf<ProfilePVI>().Where(p => p.ProfileId == ObjectId).OrderBy(p => p.Station));
                return pvis;
            }
        }

        /// <summary>Linear between the PVIs; outside them, throws.</summary>
        public double ElevationAt(double station)
        {
            List<ProfilePVI> pvis = PVIs;
            for (int i = 0; i + 1 < pvis.Count; i++)
                if (pvis[i].Station <= station && station <= pvis[i + 1].Station)
                    return pvis[i].Elevation + (pvis[i + 1].Elevation - pvis[i].Elevation) * (station - pvis[i].Station) / (pvis[i + 1].Station - pvis[i].Station);
            if (pvis.Count > 0 && Math.Abs(pvis[0].Station - station) < 1e-9) return pvis[0].Elevation;
            throw new ArgumentException("Station " + station + " is outside the profile " + Name + ".");
        }

        /// <summary>A ground profile: the surface's elevation every 10 units and at each geometry
        /// point of the alignment, where the surface has one.</summary>
        public static ObjectId CreateFromSurface(string profileName, ObjectId alignmentId, ObjectId surfaceId, ObjectId layerId, ObjectId styleId, ObjectId labelSetId)
        {
            Alignment alignment = (Alignment)alignmentId.GetObject(OpenMode.ForRead);
            Surface surface = (Surface)surfaceId.GetObject(OpenMode.ForRead);
            Profile profile = new Profile { Name = profileName, AlignmentId = alignmentId, ProfileType = ProfileType.EG, StyleId = styleId };
            ObjectId id = alignment.Database.Add(profile);
            foreach (Station station in alignment.GetStationSet(StationTypes.All, 10))
            {
                double elevation;
                try { elevation = surface.FindElevationAtXY(station.Location.X, station.Location.Y); }
                catch (ArgumentException) { continue; }
                alignment.Database.Add(new ProfilePVI { ProfileId = id, Station = station.RawStation, Elevation = elevation });
            }
            return id;
        }
    }

    public class ProfilePVI : DBObject
    {
        public ObjectId ProfileId { get; set; }
        public double Station { get; set; }
        public double Elevation { get; set; }
    }

    public class ProfilePVICollection : List<ProfilePVI> { }

    public class ProfileView : Entity
    {
        public ObjectId AlignmentId { get; set; }
        /// <summary>The view's origin: station StartStation at elevation ElevationMin.</summary>
        public Point3d Location { get; set; }
        public double StartStation { get; set; }
        public ObjectId StyleId { get; set; }
        public ObjectId BandSetStyleId { get; set; }
        public ElevationRangeType ElevationRangeMode { get; set; }
        public double ElevationMin { get; set; }
        public double ElevationMax { get; set; }
        public ProfileViewBandSet Bands => new ProfileViewBandSet(this);

        public static ObjectId Create(ObjectId alignmentId, Point3d insertPosition, string profileViewName, ObjectId bandSetId, ObjectId styleId)
        {
            Alignment alignment = (Alignment)alignmentId.GetObject(OpenMode.ForRead);
            ProfileView view = new ProfileView
            {
                Name = profileViewName, AlignmentId = alignmentId, Location = insertPosition,
                StartStation = alignment.StartingStation, BandSetStyleId = bandSetId, StyleId = styleId
            };
            return alignment.Database.Add(view);
        }
    }

    public class ProfileViewBandSet
    {
        readonly ProfileView view;
        internal ProfileViewBandSet(ProfileView view) { this.view = view; }

        /// <summary>A new band set style of that name.</summary>
        public ObjectId SaveAsBandSetStyle(string name) => view.Database.Add(new ProfileViewBandSetStyle { Name = name });
    }
}
