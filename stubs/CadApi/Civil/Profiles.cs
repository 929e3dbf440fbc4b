// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices): profiles, profile views,
// their bands and the pipe parts they show. A profile view maps station/elevation to drawing XY
// from its origin (Location), start station, lowest elevation and its style's vertical
// exaggeration, one drawing unit a station. A profile's elevation interpolates its PVIs linearly;
// a profile from a surface samples the surface along the alignment.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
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
        public ObjectId LabelSetId { get; set; }
        /// <summary>The drawing file lists them as station,elevation;station,elevation;...</summary>
        public ProfilePVICollection PVIs { get; set; } = new ProfilePVICollection();
        public ProfileEntityCollection Entities { get; } = new ProfileEntityCollection();
        public double StartingStation => PVIs.Count == 0 ? 0 : PVIs.First().Station;
        public double EndingStation => PVIs.Count == 0 ? 0 : PVIs.Last().Station;

        /// <summary>Adds an empty layout profile on the alignment; throws when the alignment already
        /// has a profile of that name.</summary>
        public static ObjectId CreateByLayout(string profileName, ObjectId alignmentId, ObjectId layerId, ObjectId styleId, ObjectId labelSetId) =>
            alignmentId.Database.ObjectsOf<Profile>().Any(p => p.AlignmentId == alignmentId && p.Name == profileName)
            ? throw new ArgumentException("The profile name " + profileName + " is already used.") : alignmentId.Database.Add(new Profile { Name = profileName, AlignmentId = alignmentId, LayerId = layerId, StyleId = styleId, LabelSetId = labelSetId });

        /// <summary>Linear between the PVIs; outside them, throws.</summary>
        public double ElevationAt(double station)
        {
            // Elevations run in straight lines between PVIs only. In Civil 3D, the elevation also
            // follows any vertical curve at a PVI.
            for (int i = 0; i + 1 < PVIs.Count; i++)
                if (PVIs[i].Station <= station && station <= PVIs[i + 1].Station)
                    return PVIs[i].Elevation + (PVIs[i + 1].Elevation - PVIs[i].Elevation) * (station - PVIs[i].Station) / (PVIs[i + 1].Station - PVIs[i].Station);
            if (PVIs.Count > 0 && Math.Abs(PVIs[0].Station - station) < 1e-9) return PVIs[0].Elevation;
            throw new ArgumentException("Station " + station + " is outside the profile " + Name + ".");
        }

        /// <summary>A ground profile: the surface's elevation every 10 units and at each geometry
        /// point of the alignment, where the surface has one.</summary>
        public static ObjectId CreateFromSurface(string profileName, ObjectId alignmentId, ObjectId surfaceId, ObjectId layerId, ObjectId styleId, ObjectId labelSetId)
        {
            Alignment alignment = (Alignment)alignmentId.GetObject(OpenMode.ForRead);
            Surface surface = (Surface)surfaceId.GetObject(OpenMode.ForRead);
            Profile profile = new Profile { Name = profileName, AlignmentId = alignmentId, ProfileType = ProfileType.EG, LayerId = layerId, StyleId = styleId, LabelSetId = labelSetId };
            // The surface is sampled only at the alignment's stations, every 10 units and at
            // geometry points, and stations with no elevation are skipped. Civil 3D's surface
            // profile follows the surface itself.
            foreach (Station station in alignment.GetStationSet(StationTypes.All, 10))
            {
                try { profile.PVIs.AddPVI(station.RawStation, surface.FindElevationAtXY(station.Location.X, station.Location.Y)); }
                catch (ArgumentException) { }
            }
            return alignment.Database.Add(profile);
        }
    }

    public class ProfilePVI
    {
        public ProfilePVI(Point2d stationElevation) { Station = stationElevation.X; Elevation = stationElevation.Y; }
        public double Station { get; set; }
        public double Elevation { get; set; }
    }

    /// <summary>The PVIs in station order.</summary>
    public class ProfilePVICollection : List<ProfilePVI>
    {
        public ProfilePVI AddPVI(double station, double elevation)
        {
            ProfilePVI pvi = new ProfilePVI(new Point2d(station, elevation));
            int index = FindIndex(p => p.Station > station);
            Insert(index < 0 ? Count : index, pvi);
            return pvi;
        }
    }

    /// <summary>A fixed entity of a layout profile from its start to its end (station, elevation).</summary>
    public class ProfileEntity
    {
        public Point2d StartPoint { get; set; }
        public Point2d EndPoint { get; set; }
    }

    public class ProfileTangent : ProfileEntity { }

    public class ProfileParabolaSymmetric : ProfileEntity
    {
        public Point2d ThroughPoint { get; set; }
    }

    public class ProfileEntityCollection : List<ProfileEntity>
    {
        public ProfileTangent AddFixedTangent(Point2d point1, Point2d point2)
        {
            // The entity is only stored: PVIs, and so ElevationAt, StartingStation and
            // EndingStation, ignore it. In Civil 3D, a layout profile's PVIs follow its entities.
            ProfileTangent tangent = new ProfileTangent { StartPoint = point1, EndPoint = point2 };
            Add(tangent);
            return tangent;
        }

        public ProfileParabolaSymmetric AddFixedSymmetricParabolaByThreePoints(Point2d startPoint, Point2d throughPoint, Point2d endPoint)
        {
            ProfileParabolaSymmetric parabola = new ProfileParabolaSymmetric { StartPoint = startPoint, ThroughPoint = throughPoint, EndPoint = endPoint };
            Add(parabola);
            return parabola;
        }
    }

    public class ProfileView : Entity, Drawable
    {
        public ProfileView() { Bands = new ProfileViewBandSet(this); }
        public ObjectId AlignmentId { get; set; }
        public ObjectId StyleId { get; set; }
        public ObjectId BandSetStyleId { get; set; }
        /// <summary>The drawing point of (StationStart, ElevationMin).</summary>
        public Point3d Location { get; set; }
        public double StationStart { get; set; }
        public double ElevationMin { get; set; }
        public double ElevationMax { get; set; }
        public ElevationRangeType ElevationRangeMode { get; set; }
        public ProfileViewBandSet Bands { get; }
        public string AlignmentName => (AlignmentId.GetObject(OpenMode.ForRead) as Alignment)?.Name;

        double Exaggeration => (StyleId.GetObject(OpenMode.ForRead) as ProfileViewStyle)?.GraphStyle.VerticalExaggeration ?? 1;

        public bool FindXYAtStationAndElevation(double station, double elevation, ref double x, ref double y)
        {
            x = Location.X + station - StationStart;
            y = Location.Y + (elevation - ElevationMin) * Exaggeration;
            return true;
        }

        public bool FindStationAndElevationAtXY(double x, double y, ref double station, ref double elevation)
        {
            station = StationStart + x - Location.X;
            elevation = ElevationMin + (y - Location.Y) / Exaggeration;
            return true;
        }

        public static ObjectId Create(ObjectId alignmentId, Point3d insertPosition, string profileViewName, ObjectId bandSetId, ObjectId styleId)
        {
            Alignment alignment = (Alignment)alignmentId.GetObject(OpenMode.ForRead);
            // ElevationMin and ElevationMax stay 0 here, unlike Civil 3D, which sets an automatic
            // range from the profiles shown.
            ProfileView view = new ProfileView
            {
                Name = profileViewName, AlignmentId = alignmentId, Location = insertPosition,
                StationStart = alignment.StartingStation, BandSetStyleId = bandSetId, StyleId = styleId
            };
            return alignment.Database.Add(view);
        }

        /// <summary>The pressure parts drawn in this view.</summary>
        public ObjectIdCollection GetPressureNetworkPartsInGraph() => new ObjectIdCollection(Database.ObjectsOf<ProfileViewPressurePart>()
            .Where(p => p.ProfileViewId == ObjectId).Select(p => p.ObjectId));
    }

    /// <summary>The view's bands; the bottom ones are handed out and taken back as copies.</summary>
    public class ProfileViewBandSet
    {
        readonly ProfileView view;
        internal ProfileViewBandSet(ProfileView view) { this.view = view; }

        /// <summary>A new band set style of that name.</summary>
        public ObjectId SaveAsBandSetStyle(string name) => view.Database.Add(new ProfileViewBandSetStyle { Name = name });

        public List<ProfileViewBandItem> BottomBandItems { get; } = new List<ProfileViewBandItem>();

        public ProfileViewBandItemCollection GetBottomBandItems()
        {
            ProfileViewBandItemCollection items = new ProfileViewBandItemCollection();
            items.AddRange(BottomBandItems);
            return items;
        }

        public void SetBottomBandItems(ProfileViewBandItemCollection items)
        {
            BottomBandItems.Clear();
            BottomBandItems.AddRange(items);
        }
    }

    public class ProfileViewBandItemCollection : List<ProfileViewBandItem>
    {
        public void Add(ObjectId bandStyleId) => Add(new ProfileViewBandItem { BandStyleId = bandStyleId });
    }

    public class ProfileViewBandItem
    {
        public ObjectId BandStyleId { get; set; }
        public double Gap { get; set; }
        public bool ShowLabels { get; set; }
        public double MajorInterval { get; set; }
        public double MinorInterval { get; set; }
        public ObjectId Profile1Id { get; set; }
        public ObjectId Profile2Id { get; set; }
    }

    /// <summary>A pipe network part as one profile view draws it.</summary>
    public class ProfileViewPart : Entity
    {
        public ObjectId ModelPartId { get; set; }
        public ObjectId ProfileViewId { get; set; }

        /// <summary>The box around the part's centre line, from its start to its end, in the view.</summary>
        public Extents3d GeometricExtents
        {
            get
            {
                // Only the centre line's two end points count, so the pipe's size is left out. A
                // part that is neither kind gives a box at the view point of station 0, elevation
                // 0. Civil 3D's extents cover the part as drawn.
                ProfileView view = (ProfileView)ProfileViewId.GetObject(OpenMode.ForRead);
                double[] ends = ModelPartId.GetObject(OpenMode.ForRead) is PressurePipe p
                    ? new[] { p.StartStation, p.StartElevation, p.EndStation, p.EndElevation }
                    : ModelPartId.GetObject(OpenMode.ForRead) is Pipe g ? new[] { g.StartStation, g.StartPoint.Z, g.EndStation, g.EndPoint.Z } : new double[4];
                double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                view.FindXYAtStationAndElevation(ends[0], ends[1], ref x1, ref y1);
                view.FindXYAtStationAndElevation(ends[2], ends[3], ref x2, ref y2);
                return new Extents3d(new Point3d(System.Math.Min(x1, x2), System.Math.Min(y1, y2), 0), new Point3d(System.Math.Max(x1, x2), System.Math.Max(y1, y2), 0));
            }
        }
    }

    public class ProfileViewPressurePart : ProfileViewPart { }
}
