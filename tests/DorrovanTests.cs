/*
 * Checks the plug-in commands end to end. Each test opens a drawing described as text lines and
 * runs commands through Cad.Run with scripted answers to the prompts, an empty answer standing for
 * a cancelled prompt. It then inspects the objects in the database, the command-line output, the
 * texts of the message boxes or the rows of the turnout workbook. Several commands need the band
 * style that DBAND or NewBand makes, so those tests run one of them first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;
using Tests.Helpers;
using Xunit;

namespace Tests
{
    public class DorrovanTests
    {
        // The view's origin 0,-100 is station 0, elevation 95; 10x vertical exaggeration. G3 is in
        // no view. Inverts: G1 98.2/97.9, G2 97.8/97.5, W1 99.05/98.85.
        const string Drawing = @"
ProfileViewStyle Ten VerticalExaggeration=10
StructureStyle ""_ANZ SEP Manhole""
StructureStyle Plain
Alignment Road Vertices=0,0;200,0
Profile EG Alignment=Road PVIs=0,100;200,101
Profile FG Alignment=Road PVIs=0,99;200,98
ProfileView PV1 Alignment=Road Style=Ten Location=0,-100 StationStart=0 ElevationMin=95
Network Storm
Pipe G1 Network=Storm StartStation=20 EndStation=80 StartPoint=20,0,98.5 EndPoint=80,0,98.2 InnerDiameterOrWidth=0.6
Pipe G2 Network=Storm StartStation=82 EndStation=140 StartPoint=82,0,98.1 EndPoint=140,0,97.8 InnerDiameterOrWidth=0.6
Pipe G3 Network=Storm StartStation=150 EndStation=190 StartPoint=150,0,97.6 EndPoint=190,0,97.4 InnerDiameterOrWidth=0.4
ProfileViewPart PV1-G1 ModelPart=G1 ProfileView=PV1
ProfileViewPart PV1-G2 ModelPart=G2 ProfileView=PV1
PressurePipe W1 StartStation=10 EndStation=90 StartPoint=10,3,99.2 EndPoint=90,3,99 InnerDiameter=0.3
ProfileViewPressurePart PV1-W1 ModelPart=W1 ProfileView=PV1
LabelGroup LG1 Texts=""STA 0+100.00;EL 101.00""
Alignment Main Vertices=1000,500;1400,500 StartingStation=1000
Alignment Div1 Vertices=1100,500;1135.8,502.1;1180,510 Bulges=0.01
Alignment Div2 Vertices=1250,500;1285.8,497.9;1330,490 Bulges=-0.015
Turnout TO1 TurnoutModelName=60kg-1in12-Left TurnoutSide=Left MainAlignment=Main DivertedAlignment=Div1 CriticalPoints=JP;PRA;CM;JT_Main;JT_Diverted CriticalPointStations=1100;1103.4;1120.25;1135.8;1135.95 CriticalPointLocations=1100,500;1103.4,500;1120.25,500;1135.8,500;1135.8,502.1 CustomParameters=exit_curve_type CustomParameterValues=Arc
Turnout TO2 TurnoutModelName=60kg-1in8.5-Right TurnoutSide=Right MainAlignment=Main DivertedAlignment=Div2 CriticalPoints=JP;PRA;CM;JT_Main;JT_Diverted CriticalPointStations=1250;1252.9;1266.1;1285.8;1285.9 CriticalPointLocations=1250,500;1252.9,500;1266.1,500;1285.8,500;1285.8,497.9 CustomParameters=exit_curve_type CustomParameterValues=Straight
";

        /// <summary>The drawing with a profile along the pressure pipe's centre line.</summary>
        const string WithCentreLine = Drawing + @"Profile ""Invert Level Profile"" Alignment=Road PVIs=10,99.2;90,99;150,98;180,97.9
";

        /// <summary>A second view of Road: origin 500,300 is station 10, elevation 90; 4x exaggeration.</summary>
        const string SecondView = @"ProfileViewStyle Four VerticalExaggeration=4
ProfileView PV2 Alignment=Road Style=Four Location=500,300 StationStart=10 ElevationMin=90
";

        /// <summary>The drawing with connected pipes: W2 starts where W1 ends (90), G2 where G1 ends (80).</summary>
        static string Connected(string drawing) => drawing.Replace("StartStation=82", "StartStation=80") + @"PressurePipe W2 StartStation=90 EndStation=150 StartPoint=90,3,98.9 EndPoint=150,3,98.5 InnerDiameter=0.3
ProfileViewPressurePart PV1-W2 ModelPart=W2 ProfileView=PV1
";

        /// <summary>
        /// The exact text that DBAND and NewBand put into each changed increment label style,
        /// compared as a whole string.
        /// </summary>
        const string Depth = "<[Profile1 Elevation Minus Profile2 Elevation(Um|P2|RN|AP|GC|UN|Sn|OF)]>";

        /// <summary>Runs a command, closing its message boxes; returns their texts.</summary>
        static List<string> Messages(string command, params string[] input) => Messages(out _, command, input);

        /// <summary>
        /// The Dialogs callback closes every form a command shows so the run can go on. The texts
        /// are read after the using block ends, so every box shown during the run is counted.
        /// </summary>
        static List<string> Messages(out string output, string command, params string[] input)
        {
            Dialogs dialogs;
            using (dialogs = new Dialogs(form => form.Close()))
                output = Cad.Run(command, input);
            return dialogs.Messages;
        }

        /// <summary>
        /// An object found under the name but of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        static T Get<T>(Database db, string name) where T : DBObject => (T)db.Find(name);

        /// <summary>
        /// Single fails the test unless PV1 has exactly one bottom band.
        /// </summary>
        static ProfileViewBandItem OnlyBand(Database db) => Get<ProfileView>(db, "PV1").Bands.GetBottomBandItems().Single();

        /// <summary>
        /// The id may refer to a band style or a profile, so Name is read through dynamic.
        /// </summary>
        static string Name(ObjectId id) => ((dynamic)id.GetObject(OpenMode.ForRead)).Name;

        static string[] Texts(ObjectId labelStyle) => ((LabelStyle)labelStyle.GetObject(OpenMode.ForRead))
            .GetComponents(LabelStyleComponentType.Text).Select(id => ((LabelStyleTextComponent)id.GetObject(OpenMode.ForRead)).Text.Contents.Value).ToArray();

        /// <summary>
        /// Rounding to 6 places lets computed values such as 98.5 - 0.3 compare exactly with the
        /// literal 98.2.
        /// </summary>
        static double[] Elevations(Profile profile) => profile.PVIs.Select(p => System.Math.Round(p.Elevation, 6)).ToArray();

        [Fact]
        public void AddAlignmentStyleAddsTheSegmentTableStyleOnce()
        {
            Database db = Cad.Open(Drawing);
            // The second run must find the table style by name and not add it again.
            Assert.Contains("Table Style Added", Cad.Run("AddAlignmentStyle"));
            Assert.DoesNotContain("Table Style Added", Cad.Run("AddAlignmentStyle"));
            TableStyle style = db.ObjectsOf<TableStyle>().Single(s => s.Name == "Tablestyle 02");
            Assert.Equal("Alignment Geometry For <[Name(CP)]>", style.Title);
            Assert.Equal(new[] { null, "PT", "Chainage", "Easting", "Northing", "Length", "Bearing", "Spiral Offset" },
                style.ColumnStyles.Select(c => c.HeaderStringFormatted));
            Assert.Equal("PC", ((SegmentColumnStyle)style.ColumnStyles[1]).Contents[TableSegmentDataType.aecTableSegmentDataCurveOrSpiral]);
            Assert.Equal(3, style.SortingColumn);
        }

        [Fact]
        public void DbandAddsTheDepthToInvertStyleOrSaysItExists()
        {
            Database db = Cad.Open(Drawing);
            // The second run of DBAND finds the style and only reports it, so exactly one style of
            // that name exists.
            Assert.StartsWith("'Depth To Invert' band style has been added.", Messages("DBAND").Single());
            Assert.Equal("Band style 'Depth To Invert' already exists in current document", Messages("DBAND").Single());
            ProfileDataBandStyle style = db.ObjectsOf<ProfileDataBandStyle>().Single(s => s.Name == "Depth To Invert");
            Assert.Equal(new[] { "Depth To Invert" }, Texts(style.TitleTextLabelStyleId));
            foreach (ObjectId changed in new[] { style.MajorIncrementLabelStyleId, style.MinorIncrementLabelStyleId, style.HGPLabelStyleId })
                Assert.Equal(new[] { Depth }, Texts(changed));
            foreach (ObjectId emptied in new[] { style.StationEquationLabelStyleId, style.IncrementalDistanceLabelStyleId, style.VGPLabelStyleId })
                Assert.Empty(Texts(emptied));
        }

        [Fact]
        public void NewBandAddsTheDepthToInvertBandStyleOrSaysItExists()
        {
            Database db = Cad.Open(Drawing);
            // Unlike DBAND, the first run shows no box. The style it makes is named with a Band
            // suffix, yet the message on the second run names 'Depth To Invert'.
            Assert.Empty(Messages("NewBand"));
            Assert.Equal("Band style 'Depth To Invert' already exists in current document", Messages("NewBand").Single());
            ProfileDataBandStyle style = db.ObjectsOf<ProfileDataBandStyle>().Single(s => s.Name == "Depth To InvertBand");
            Assert.Equal(0.015, style.BandHeight);
            Assert.Equal(new[] { "Depth To InvertBand" }, Texts(style.TitleTextLabelStyleId));
            Assert.Equal(new[] { Depth }, Texts(style.MajorIncrementLabelStyleId));
            Assert.Empty(Texts(style.VGPLabelStyleId));
        }

        [Fact]
        public void InBandAsksAgainAfterAWrongPickAndAddsTheBand()
        {
            Database db = Cad.Open(Drawing);
            Messages("DBAND");
            // Trace of the answers: EG is refused at the view prompt and PV1 is then accepted; G1
            // is refused at the first profile prompt, then EG and FG become the two profiles.
            List<string> messages = Messages(out string output, "InBand", "EG", "PV1", "G1", "EG", "FG");
            Assert.Contains("Invalid selection! Please select profile view only", output);
            Assert.Contains("Invalid selection! Please select profile only", output);
            Assert.Equal("'Depth To Invert' band has been successfully added.", messages.Single());
            ProfileViewBandItem band = OnlyBand(db);
            Assert.Equal(new[] { "Depth To Invert", "EG", "FG" }, new[] { Name(band.BandStyleId), Name(band.Profile1Id), Name(band.Profile2Id) });
            // InBand sets a minor interval of 10, whereas InsertDtoI sets 5.
            Assert.Equal(new[] { 100.0, 10.0 }, new[] { band.MajorInterval, band.MinorInterval });
        }

        [Fact]
        public void InBandWithoutTheDepthToInvertStyleAddsNoBandAndSaysSo()
        {
            Database db = Cad.Open(Drawing);
            // DBAND is not run here, so the style is missing and the view keeps no band.
            Assert.StartsWith("Band style 'Depth To Invert' not found", Messages("InBand", "PV1").Single());
            Assert.Empty(Get<ProfileView>(db, "PV1").Bands.GetBottomBandItems());
        }

        [Fact]
        public void InsertBandAddsTheDepthToInvertBand()
        {
            Database db = Cad.Open(Drawing);
            Messages("DBAND");
            Cad.Run("InsertBand", "PV1", "EG", "FG");
            ProfileViewBandItem band = OnlyBand(db);
            Assert.Equal(new[] { "Depth To Invert", "EG", "FG" }, new[] { Name(band.BandStyleId), Name(band.Profile1Id), Name(band.Profile2Id) });
            Assert.True(band.ShowLabels);
        }

        [Fact]
        public void InsertDtoIAddsTheDepthToInvertBandBand()
        {
            Database db = Cad.Open(Drawing);
            Messages("NewBand");
            Cad.Run("InsertDtoI", "PV1", "EG", "FG");
            ProfileViewBandItem band = OnlyBand(db);
            Assert.Equal(new[] { "Depth To InvertBand", "EG", "FG" }, new[] { Name(band.BandStyleId), Name(band.Profile1Id), Name(band.Profile2Id) });
            // The 5.0 minor interval tells this band apart from the one InBand adds.
            Assert.Equal(new[] { 100.0, 5.0 }, new[] { band.MajorInterval, band.MinorInterval });
        }

        [Fact]
        public void InsertDtoIAsksAgainWhenAProfileViewIsPickedAsAProfile()
        {
            Database db = Cad.Open(Drawing);
            Messages("NewBand");
            // Answers: PV1 for the view, then PV1 refused as a profile, EG, PV1 refused again, and
            // FG.
            string output = Cad.Run("InsertDtoI", "PV1", "PV1", "EG", "PV1", "FG");
            Assert.Contains("..not a Profile, try again.", output);
            ProfileViewBandItem band = OnlyBand(db);
            Assert.Equal(new[] { "EG", "FG" }, new[] { Name(band.Profile1Id), Name(band.Profile2Id) });
        }

        [Fact]
        public void InsertDepthToInvertBandMakesTheInvertProfileFromThePressureAndGravityPipes()
        {
            Database db = Cad.Open(Drawing);
            Messages("DBAND");
            Assert.Empty(Messages("InsertDepthToInvertBand", "PV1", "EG"));
            Profile invert = Get<Profile>(db, "Invert Level Profile");
            // Points from both pipe kinds sorted by station: W1 at 10 and 90, G1 at 20 and 80, G2
            // at 82 and 140. G3 is in no view, so it gives no point.
            Assert.Equal(new[] { 10.0, 20, 80, 82, 90, 140 }, invert.PVIs.Select(p => p.Station));
            // W1's points are centre minus half of 0.3: 99.2 to 99.05 and 99 to 98.85. The gravity
            // points are the inverts listed with the drawing.
            Assert.Equal(new[] { 99.05, 98.2, 97.9, 97.8, 98.85, 97.5 }, Elevations(invert));
            ProfileViewBandItem band = OnlyBand(db);
            Assert.Equal(new[] { "Depth To Invert", "EG", "Invert Level Profile" }, new[] { Name(band.BandStyleId), Name(band.Profile1Id), Name(band.Profile2Id) });
        }

        [Fact]
        public void InsertDepthToInvertBandKeepsOnePointWhereConnectedPipesShareAStation()
        {
            Database db = Cad.Open(Connected(Drawing));
            Messages("DBAND");
            Assert.Empty(Messages("InsertDepthToInvertBand", "PV1", "EG"));
            Profile invert = Get<Profile>(db, "Invert Level Profile");
            Assert.Equal(new[] { 10.0, 20, 80, 90, 140, 150 }, invert.PVIs.Select(p => p.Station));
            // At 80, G1 ends at 97.9 and G2 starts at 97.8, and 97.8 is kept. At 90, W1 ends at
            // 98.85 and W2 starts at 98.9 - 0.15 = 98.75, and 98.75 is kept. W2's end gives 98.5 -
            // 0.15 = 98.35 at 150.
            Assert.Equal(new[] { 99.05, 98.2, 97.8, 98.75, 97.5, 98.35 }, Elevations(invert));
            Assert.Equal("Invert Level Profile", Name(OnlyBand(db).Profile2Id));
        }

        [Fact]
        public void InsertDepthToInvertBandWithGravityPipesOnlyBindsTheBandToThisDrawingsInvertProfile()
        {
            Cad.Open(Drawing);
            Messages("DBAND");
            Messages("InsertDepthToInvertBand", "PV1", "EG");
            // Another drawing, whose pressure pipe is in no view and whose invert profile has points.
            Database db = Cad.Open(WithCentreLine.Replace("ProfileViewPressurePart", "#"));
            Messages("DBAND");
            Assert.Empty(Messages("InsertDepthToInvertBand", "PV1", "EG"));
            // The band must point at the invert profile object of the drawing open now, not at the
            // one made by the run on the first drawing.
            Assert.Equal(db.Find("Invert Level Profile").ObjectId, OnlyBand(db).Profile2Id);
        }

        [Fact]
        public void InsertDepthToInvertBandCancelledAtTheSurfaceProfileLeavesNoInvertProfile()
        {
            Database db = Cad.Open(Drawing);
            Messages("DBAND");
            // The empty answer cancels the surface profile prompt, after the view has been picked.
            Messages("InsertDepthToInvertBand", "PV1", "");
            Assert.Null(db.Find("Invert Level Profile"));
            Assert.Empty(Get<ProfileView>(db, "PV1").Bands.GetBottomBandItems());
        }

        [Fact]
        public void UpdateProfLowersThePointsAtThePickedPipesEnds()
        {
            Database db = Cad.Open(WithCentreLine);
            Messages("DBAND");
            Messages("InsertDepthToInvertBand", "PV1", "EG");
            Cad.Run("UpdateProf", "PV1-W1");
            // Only the points at W1's ends, stations 10 and 90, drop by half of 0.3, from 99.2 and
            // 99 to 99.05 and 98.85. The points at 150 and 180 keep their elevations.
            Assert.Equal(new[] { 99.05, 98.85, 98, 97.9 }, Elevations(Get<Profile>(db, "Invert Level Profile")));
        }

        [Fact]
        public void UpdateProfileMovesEveryPointToTheGravityInvertsInStationOrder()
        {
            Database db = Cad.Open(WithCentreLine);
            Messages("DBAND");
            Messages("InsertDepthToInvertBand", "PV1", "EG");
            Assert.Empty(Messages("UpdateProfile"));
            // The four points take the G1 and G2 inverts at 20, 80, 82 and 140 in that order. W1
            // is not a gravity pipe and G3 is in no view, so neither adds a value.
            Assert.Equal(new[] { 98.2, 97.9, 97.8, 97.5 }, Elevations(Get<Profile>(db, "Invert Level Profile")));
        }

        [Fact]
        public void UpdateProfileKeepsOnePointWhereConnectedPipesShareAStation()
        {
            Database db = Cad.Open(Connected(WithCentreLine));
            Messages("DBAND");
            Messages("InsertDepthToInvertBand", "PV1", "EG");
            Assert.Empty(Messages("UpdateProfile"));
            // Three gravity stations for the first three points; the fourth is left as it was.
            Assert.Equal(new[] { 98.2, 97.8, 97.5, 97.9 }, Elevations(Get<Profile>(db, "Invert Level Profile")));
        }

        [Fact]
        public void UpdateProfileReadsOnlyThePipesInTheChosenView()
        {
            // PV2 shows G1 again and G4, which is in no other view.
            Database db = Cad.Open(WithCentreLine + @"ProfileView PV2 Alignment=Road Location=0,-300 StationStart=0 ElevationMin=90
Pipe G4 Network=Storm StartStation=0 EndStation=10 StartPoint=0,0,95 EndPoint=10,0,94 InnerDiameterOrWidth=0.6
ProfileViewPart PV2-G1 ModelPart=G1 ProfileView=PV2
ProfileViewPart PV2-G4 ModelPart=G4 ProfileView=PV2
");
            Messages("DBAND");
            Messages("InsertDepthToInvertBand", "PV1", "EG");
            Assert.Empty(Messages("UpdateProfile"));
            // The same values as with PV1's pipes alone, so G4's 94.7 and 93.7 inverts and PV2's
            // second copy of G1 are not read.
            Assert.Equal(new[] { 98.2, 97.9, 97.8, 97.5 }, Elevations(Get<Profile>(db, "Invert Level Profile")));
        }

        [Fact]
        public void ReadStationsPutsAPointAtTheInvertOfEachEndOfThePipesInTheView()
        {
            Database db = Cad.Open(Drawing);
            Cad.Run("ReadStations", "PV1");
            Profile profile = Get<Profile>(db, "abcd");
            // Only the gravity pipes in PV1 give points: G1 and G2 at both ends. W1 is a pressure
            // pipe and G3 is in no view.
            Assert.Equal(new[] { 20.0, 80, 82, 140 }, profile.PVIs.Select(p => p.Station));
            Assert.Equal(new[] { 98.2, 97.9, 97.8, 97.5 }, Elevations(profile));
        }

        [Fact]
        public void ReadStationsKeepsTheFirstInvertAtASharedStationAndNamesALaterRunsProfileAnew()
        {
            // G2 starts at station 80, where G1 ends.
            Database db = Cad.Open(Drawing.Replace("StartStation=82", "StartStation=80"));
            Cad.Run("ReadStations", "PV1");
            Cad.Run("ReadStations", "PV1");
            foreach (string name in new[] { "abcd", "abcd1" })
            {
                Assert.Equal(new[] { 20.0, 80, 140 }, Get<Profile>(db, name).PVIs.Select(p => p.Station));
                // At the shared station 80 the first invert, G1's 97.9, is kept, unlike
                // InsertDepthToInvertBand, which keeps G2's 97.8. The second run finds abcd taken
                // and names its profile abcd1.
                Assert.Equal(new[] { 98.2, 97.9, 97.5 }, Elevations(Get<Profile>(db, name)));
            }
        }

        [Fact]
        public void DtoIProfileTurnsTheDrawnPolylineIntoLayoutEntities()
        {
            Database db = Cad.Open(Drawing);
            // Three points are picked, the empty answer ends the polyline, and PV1 is the view it
            // is read against.
            Cad.Run("DtoIProfile", "0,-50", "60,-40,1", "120,-40", "", "PV1");
            Profile profile = db.ObjectsOf<Profile>().Single(p => p.Name.StartsWith("RoadMyProf"));
            ProfileEntity tangent = profile.Entities[0];
            ProfileParabolaSymmetric parabola = (ProfileParabolaSymmetric)profile.Entities[1];
            Assert.IsType<ProfileTangent>(tangent);
            // PV1 turns a drawn point into station x - 0 and elevation 95 + (y + 100) / 10, so
            // 0,-50 becomes 0, 100 and 60,-40 becomes 60, 101.
            Assert.Equal(new[] { 0, 100, 60, 101.0 }, new[] { tangent.StartPoint.X, tangent.StartPoint.Y, tangent.EndPoint.X, tangent.EndPoint.Y });
            Assert.Equal(new[] { 120, 101.0 }, new[] { parabola.EndPoint.X, parabola.EndPoint.Y });
            // The 7th of 10 points on the half circle centred at 90,-40 with radius 30.
            Assert.Equal(105, parabola.ThroughPoint.X, 6);
            Assert.Equal(95 + (60 - 15 * System.Math.Sqrt(3)) / 10, parabola.ThroughPoint.Y, 6);
            // The drawn polyline is erased once the profile is made.
            Assert.Empty(db.ObjectsOf<Polyline>());
            Assert.True(Get<StructureStyle>(db, "_ANZ SEP Manhole").GetDisplayStyleProfile(StructureDisplayStyleProfileType.FramePlan).Visible);
            Assert.Empty(Get<StructureStyle>(db, "Plain").DisplayStylesProfile);
            Assert.Equal(SlopeFormatType.Tangent, db.ObjectsOf<SettingsDrawing>().Single().AmbientSettings.Slope.Format.Value);
            Assert.Equal(ElevationRangeType.UserSpecified, Get<ProfileView>(db, "PV1").ElevationRangeMode);
        }

        [Fact]
        public void DtoIProfileReadsTheStationsFromTheViewsStartStation()
        {
            Database db = Cad.Open(Drawing + SecondView);
            Cad.Run("DtoIProfile", "500,300", "520,304", "", "PV2");
            ProfileEntity tangent = db.ObjectsOf<Profile>().Single(p => p.Name.StartsWith("RoadMyProf")).Entities.Single();
            // In PV2 the point 520,304 becomes station 10 + (520 - 500) = 30 and elevation 90 +
            // (304 - 300) / 4 = 91.
            Assert.Equal(new[] { 10, 90, 30, 91.0 }, new[] { tangent.StartPoint.X, tangent.StartPoint.Y, tangent.EndPoint.X, tangent.EndPoint.Y });
        }

        [Fact]
        public void DtoIProfileCancelledLeavesTheLastPolylineAlone()
        {
            Database db = Cad.Open(Drawing + "Polyline Sketch Vertices=0,-50;50,-40\n");
            // Cancelling at the first point must neither erase the existing polyline Sketch nor
            // make a profile.
            Cad.Run("DtoIProfile", "", "PV1");
            Assert.NotNull(db.Find("Sketch"));
            Assert.DoesNotContain(db.ObjectsOf<Profile>(), p => p.Name.StartsWith("RoadMyProf"));
        }

        [Fact]
        public void NewStationMakesATangentFromThePressurePipesEnds()
        {
            Database db = Cad.Open(Drawing + SecondView + "ProfileViewPressurePart PV2-W1 ModelPart=W1 ProfileView=PV2\n");
            Cad.Run("NewStation", "PV2-W1", "PV2");
            ProfileEntity tangent = db.ObjectsOf<Profile>().Single(p => p.Name.StartsWith("RoadMyProf")).Entities.Single();
            // The pipe's stations and centre-line elevations.
            Assert.Equal(new[] { 10, 99.2, 90, 99 }, new[] { tangent.StartPoint.X, System.Math.Round(tangent.StartPoint.Y, 6), tangent.EndPoint.X, System.Math.Round(tangent.EndPoint.Y, 6) });
            Assert.Empty(db.ObjectsOf<Polyline>());
        }

        [Fact]
        public void NewStationAsksAgainForAPressurePartAndEndsWhenCancelled()
        {
            Database db = Cad.Open(Drawing);
            // The empty pick ends the command before the view is asked for.
            Assert.DoesNotContain("Select a ProfileView", Cad.Run("NewStation", "", "PV1"));
            // PV1-G1 is refused as a gravity part, then PV1-W1 and PV1 are accepted, so this
            // second run makes the only profile.
            Assert.Contains("is not Pressure Pipe", Cad.Run("NewStation", "PV1-G1", "PV1-W1", "PV1"));
            Assert.Single(db.ObjectsOf<Profile>(), p => p.Name.StartsWith("RoadMyProf"));
        }

        [Fact]
        public void PipeSEConvertsThePartsCentreOnEveryViewShowingIt()
        {
            // A second view with another origin, start station, lowest elevation and exaggeration.
            Database db = Cad.Open(Drawing + @"ProfileViewStyle Four VerticalExaggeration=4
ProfileView PV2 Alignment=Road Style=Four Location=500,300 StationStart=10 ElevationMin=90
ProfileViewPart PV2-G1 ModelPart=G1 ProfileView=PV2
");
            string output = Cad.Run("PipeSE", "PV1-W1", "PV2-G1");
            // The first pick, the pressure part PV1-W1, brings this message.
            Assert.Contains("Only parts on profile view", output);
            // G1's centre, station 50 and elevation 98.35, is 540,333.4 in PV2 and read back by each view.
            Assert.Contains("\nG1 showing on PV1 at station: 540.00 | Elevation: 138.34", output);
            Assert.Contains("\nG1 showing on PV2 at station: 50.00 | Elevation: 98.35", output);
            Assert.Equal(SlopeFormatType.Ratio, db.ObjectsOf<SettingsDrawing>().Single().AmbientSettings.Slope.Format.Value);
        }

        [Fact]
        public void LabelGroupTextPrintsTheLabelsText()
        {
            Cad.Open(Drawing);
            Assert.EndsWith("\nSTA 0+100.00\nEL 101.00", Cad.Run("LabelGroupText", "LG1"));
            // Picking PV1 first brings the refusal, and LG1 is then accepted.
            Assert.Contains("Not a LABELGROUP", Cad.Run("LabelGroupText", "PV1", "LG1"));
        }

        [Fact]
        public void RailTurnoutValuesWritesEveryTurnoutIntoTheWorkbookInPlace()
        {
            Cad.Open(Drawing);
            // The workbook's fixed path is a file of that very name in the working folder here.
            string path = Path.Combine(Directory.GetCurrentDirectory(), "D:\\Civil 3d SOLTENIX\\Backup code\\TurnOutVal.xlsx");
            File.WriteAllText(path, "Rail Turnout Report\n");
            try
            {
                Cad.Run("RailTurnoutValues", "Main");
                string[] rows = File.ReadAllLines(path);
                // Row 2 is the header, and each turnout takes every other row after it, so TO1 is
                // on row 3 and TO2 on row 5. The values are the critical point stations, with JP's
                // station given twice.
                Assert.Equal("Turnout No\tStart of Turnout Chainage\tStock Rail Joint\tPoint of Switch\tPoint of Intersection\tHeel of Frog on Main\tHeel of Frog on Diverted\tSide", rows[2]);
                Assert.Equal("1\t1100\t1100\t1103.4\t1120.25\t1135.8\t1135.95\tLeft", rows[3]);
                Assert.Equal("2\t1250\t1250\t1252.9\t1266.1\t1285.8\t1285.9\tRight", rows[5]);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void RailTurnoutValuesKeepsNoValueOfAnEarlierTurnoutOrRun()
        {
            // A third turnout without CM, JT_Main and JT_Diverted.
            Cad.Open(Drawing + "Turnout TO3 TurnoutModelName=60kg-1in12-Left TurnoutSide=Left MainAlignment=Main DivertedAlignment=Div1 " +
                "CriticalPoints=JP;PRA CriticalPointStations=1350;1353.4 CriticalPointLocations=1350,500;1353.4,500\n");
            string path = Path.Combine(Directory.GetCurrentDirectory(), "D:\\Civil 3d SOLTENIX\\Backup code\\TurnOutVal.xlsx");
            // An earlier run's workbook, with a fourth turnout on row 10.
            File.WriteAllText(path, "Rail Turnout Report\n\n\n\n\n\n\n\n\n4\t1380\n");
            try
            {
                Cad.Run("RailTurnoutValues", "Main");
                string[] rows = File.ReadAllLines(path);
                // TO3 has only JP and PRA, so the stations of the three missing points come out as
                // 0 rather than TO2's values.
                Assert.Equal("3\t1350\t1350\t1353.4\t0\t0\t0\tLeft", rows[7]);
                // Eight lines means the earlier run's row 10 was cleared; otherwise the saved
                // sheet would reach that row.
                Assert.Equal(8, rows.Length);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void TurnoutValuesEndsQuietlyWhenThePickIsCancelled()
        {
            Cad.Open(Drawing);
            string output = Cad.Run("TurnoutValues", "");
            Assert.Contains("Select Turnout", output);
            // The empty pick cancels the command and no exception text reaches the output.
            Assert.DoesNotContain("Exception", output);
        }
    }
}
