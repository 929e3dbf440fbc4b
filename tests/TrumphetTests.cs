/*
 * Drives the Trumpet and Cloverleaf commands of TrumphetInterchange through their forms and
 * prompts. It checks the alignments, profile views, ground profiles and station-elevation labels
 * they add to the drawing. Run answers the first three prompts with Picks, then the test's own
 * inputs, and hands each form the command opens to the next queued step. The steps must therefore
 * match the order in which forms open, including a form that closes for a path prompt and opens
 * again. Label values are sorted and rounded before comparing, so elevations are not matched to
 * their stations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices;
using Tests.Helpers;
using TrumphetInterchange;
using Xunit;

namespace Tests
{
    public class TrumphetTests
    {
        // The main road runs along X and the connected road along Y, both from station 0 at -500.
        const string Drawing = @"
Alignment MainRoad Vertices=-500,0;500,0
Alignment CrossRoad Vertices=0,-500;0,500
Profile MainFG Alignment=MainRoad ProfileType=FG PVIs=0,100;500,104;1000,101
Profile MainEG Alignment=MainRoad ProfileType=EG PVIs=0,97;1000,99
Profile CrossFG Alignment=CrossRoad ProfileType=FG PVIs=0,110;1000,112
Profile CrossEG Alignment=CrossRoad ProfileType=EG PVIs=0,96;1000,98
ProfileView MainView Alignment=MainRoad Location=0,-1000 ElevationMin=90 ElevationMax=120
ProfileView CrossView Alignment=CrossRoad Location=0,-1200 ElevationMin=90 ElevationMax=120
TinSurface Ground Points=-600,-600,95;600,-600,97;600,600,99;-600,600,96;0,0,98 Triangles=0;1;4;1;2;4;2;3;4;3;0;4
MarkerStyle ""Basic Circle with Cross""
Polyline Path Vertices=-150,-10;10,-10;10,150
";
        /// <summary>
        /// Answers to each command's first three prompts: the two alignments, then the TIN surface.
        /// </summary>
        static readonly string[] Picks = { "MainRoad", "CrossRoad", "Ground" };

        /// <summary>Runs the command; each form it opens goes to the next step, any further one is cancelled.</summary>
        static Dialogs Run(string command, string[] input, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            Dialogs dialogs;
            // Any form beyond the queued steps is cancelled rather than left open.
            using (dialogs = new Dialogs(form => (queue.Count > 0 ? queue.Dequeue() : Cancel)(form)))
                Cad.Run(command, Picks.Concat(input).ToArray());
            // Every queued step must have been used, so a form that never opened fails the test.
            Assert.Empty(queue);
            return dialogs;
        }

        /// <summary>
        /// Clicks the first visible button captioned Cancel anywhere in the form; First throws if
        /// there is none.
        /// </summary>
        static void Cancel(Form form) => Dialogs.All(form).OfType<Button>().First(b => b.Text == "Cancel" && b.Visible).PerformClick();
        static void Set(Form form, string box, string text) => Dialogs.Find<TextBox>(form, box).Text = text;
        static void Click(Form form, string button) => Dialogs.Find<Button>(form, button).PerformClick();
        static void Show(Form form, string tabControl, string page) =>
            Dialogs.Find<TabControl>(form, tabControl).SelectedTab = Dialogs.Find<TabPage>(form, page);
        static string ShownTab(Form form) => Dialogs.Find<TabControl>(form, "TabPages").SelectedTab.Name;

        /// <summary>
        /// Single also checks that exactly one alignment starts with the prefix. Names carry a
        /// suffix after the typed text, as the name assertions below rely on.
        /// </summary>
        static Alignment Named(Database db, string prefix) => db.ObjectsOf<Alignment>().Single(a => a.Name.StartsWith(prefix));
        static ProfileView ViewOf(Database db, Alignment a) => db.ObjectsOf<ProfileView>().Single(v => v.AlignmentId == a.ObjectId);
        static Profile GroundOf(Database db, Alignment a) => db.ObjectsOf<Profile>().Single(p => p.AlignmentId == a.ObjectId && p.ProfileType == ProfileType.EG);
        /// <summary>
        /// Collects one value from every label on the view, sorted and rounded to four places so
        /// that floating-point sums compare exactly.
        /// </summary>
        static double[] Labels(Database db, ProfileView view, Func<StationElevationLabel, double> value) =>
            db.ObjectsOf<StationElevationLabel>().Where(l => l.ProfileViewId == view.ObjectId).Select(value).OrderBy(v => v).Select(v => Math.Round(v, 4)).ToArray();
        /// <summary>
        /// Entity types in order, for example AlignmentLine AlignmentArc AlignmentLine for tangent,
        /// curve, tangent.
        /// </summary>
        static string Kinds(Alignment a) => string.Join(" ", a.Entities.Select(e => e.GetType().Name));
        /// <summary>
        /// A distance under 1e-6 counts as equal; the failure message shows both points.
        /// </summary>
        static void Near(Point2d expected, Point2d actual) => Assert.True(expected.GetDistanceTo(actual) < 1e-6, expected + " != " + actual);

        [Fact]
        public void TrumpetLoopMakesLoopViewGroundProfileAndLabelsThenOpensDiagonalTab()
        {
            Database db = Cad.Open(Drawing);
            string next = null;
            // After Picks, the inputs are the profile view's location and then a point in the
            // loop's quadrant. The second step records which tab the reopened form shows, then
            // cancels it.
            Dialogs dialogs = Run("Trumpet", new[] { "0,-900", "53.5,-53.5" }, form =>
            {
                Set(form, "LoopAlignmentName", "Loop");
                Set(form, "LProfileViewName", "LoopView");
                Click(form, "LPromptProfileView");
                Show(form, "tabControl1", "tabPageParams");
                Click(form, "SelQuadrantLoop");
                Click(form, "CreateLoop");
            }, form => { next = ShownTab(form); Cancel(form); });

            // Right offsets 3.5 of both roads at x 53.5 and y -53.5: in along the main road, a
            // 270 degree loop of radius 50, out along the connected road, 25 each.
            Alignment loop = Named(db, "Loop");
            Assert.Equal("AlignmentLine AlignmentArc AlignmentLine", Kinds(loop));
            AlignmentArc arc = (AlignmentArc)loop.Entities[1];
            Assert.Equal(50, arc.Radius, 6);
            // Three quarters of a turn: 50 × 1.5π ≈ 235.62.
            Assert.Equal(50 * 1.5 * Math.PI, arc.Length, 6);
            // Each tangent is 25 long: from 28.5 to 53.5 along the main road, and from -53.5 to
            // -28.5 along the connected road.
            Near(new Point2d(28.5, -3.5), loop.Entities[0].StartPoint);
            Near(new Point2d(3.5, -28.5), loop.Entities[2].EndPoint);
            Assert.Equal(100, loop.DesignSpeeds.Single().Value);

            ProfileView view = ViewOf(db, loop);
            // Named with the time, as the loop is, so that a second run by the same name can make its view.
            Assert.Equal("LoopView" + loop.Name.Substring("Loop".Length), view.Name);
            Assert.Equal(new Point3d(0, -900, 0), view.Location);
            Assert.Equal(-2, view.ElevationMin);
            Assert.Equal(120, view.ElevationMax);
            Assert.NotEmpty(GroundOf(db, loop).PVIs);

            // Design elevation of the parent where its station meets a tangent end (x 28 and 54
            // on the main road, y -54 and -28 on the connected one), less 3.5 x 2.5 %.
            Assert.Equal(new[] { 0, 25, 25 + arc.Length, 50 + arc.Length }.Select(s => Math.Round(s, 4)), Labels(db, view, l => l.Station));
            // For example, x 54 is main station 554: 104 - 0.006 × 54 = 103.676, less 0.0875 gives
            // 103.5885. Likewise y -54 is connected station 446: 110 + 0.002 × 446 - 0.0875 =
            // 110.8045.
            Assert.Equal(new[] { 103.5885, 103.7445, 110.8045, 110.8565 }, Labels(db, view, l => l.Elevation));
            Assert.Equal("tabPageDiagonal", next);
            Assert.Empty(dialogs.Messages);
        }

        // The tangent beside the connected road, the loop's outgoing parent, drops by its own offset
        // and cross slope: 5 x 2 % below that road's design elevation at y -54 and -28.
        [Fact]
        public void TrumpetLoopLabelsBesideTheConnectedRoadUseTheOutgoingOffsetAndThatRoadsSlope()
        {
            Database db = Cad.Open(Drawing);
            Run("Trumpet", new[] { "0,-900", "53.5,-53.5" }, form =>
            {
                Set(form, "LoopAlignmentName", "Loop");
                Set(form, "LProfileViewName", "LoopView");
                // Both values are typed with unit text after the number.
                Set(form, "OffsetOut", "5 m");
                Set(form, "LcrSlope", "2 %");
                Click(form, "LPromptProfileView");
                Show(form, "tabControl1", "tabPageParams");
                Click(form, "SelQuadrantLoop");
                Click(form, "CreateLoop");
            });
            // The main road's two labels match the first test. The connected road's labels drop by
            // 0.1 instead of 0.0875, so 110.892 - 0.1 = 110.792.
            Assert.Equal(new[] { 103.5885, 103.7445, 110.792, 110.844 }, Labels(db, ViewOf(db, Named(db, "Loop")), l => l.Elevation));
        }

        // The second ramp's quadrant: keyword Quadrant3, or a point picked there, which keeps the
        // point picked for the second diagonal.
        [Theory]
        [InlineData("100,100", "Quadrant3")]
        [InlineData("-250,-250", "7,7")]
        public void TrumpetDiagonalMakesBothRampsTheSecondInTheQuadrantChosen(string secondDiagonal, string quadrant)
        {
            Database db = Cad.Open(Drawing);
            // After Picks, the inputs are the first ramp's point, the second ramp's point, the two
            // views' locations, and then the quadrant answer.
            Dialogs dialogs = Run("Trumpet", new[] { "-96.5,96.5", secondDiagonal, "0,-1500", "0,-1700", quadrant }, form =>
            {
                Show(form, "TabPages", "tabPageDiagonal");
                Set(form, "DiagonalAignmentName", "Diag");
                Set(form, "DProfileViewName", "DView");
                Set(form, "DcrSlope", "2 %");
                Show(form, "General", "tabPage3");
                Click(form, "SelQuadrantDiagonal");
                Show(form, "General", "tabPage5");
                Click(form, "DPromptProfileView");
                Click(form, "CreateDigonal");
            });

            // The first ramp turns 90 degrees with radius 100 from the main road's right side to
            // the connected road's.
            Alignment diagonal = Named(db, "Diag");
            Assert.Equal("AlignmentLine AlignmentArc AlignmentLine", Kinds(diagonal));
            Assert.Equal(100, ((AlignmentArc)diagonal.Entities[1]).Radius, 6);
            // Both arc ends lie 100 from the first point picked, -96.5,96.5, and 3.5 from each
            // road's centreline.
            Near(new Point2d(-96.5, -3.5), diagonal.Entities[1].StartPoint);
            Near(new Point2d(3.5, 96.5), diagonal.Entities[1].EndPoint);
            Assert.Equal("DView" + diagonal.Name.Substring("Diag".Length), ViewOf(db, diagonal).Name);
            Assert.Equal(new Point3d(0, -1500, 0), ViewOf(db, diagonal).Location);
            Assert.NotEmpty(GroundOf(db, diagonal).PVIs);
            // Labelled from the parents' ground profiles (y 96 and 122, x -122 and -96), less 3.5 x
            // each road's cross slope (2 % connected, 2.5 % main).
            Assert.Equal(new[] { 97.122, 97.174, 97.6685, 97.7205 }, Labels(db, ViewOf(db, diagonal), l => l.Elevation));

            // Quadrant 3 (behind both roads' starts) is half way to the nearest road end from the
            // crossing, -250,-250; the second ramp keeps to the other sides of the roads.
            Alignment second = Named(db, "SecondDiagonal");
            // The second ramp's arc starts 3.5 on the far side of the main road from the first
            // ramp, and ends 3.5 on the far side of the connected road.
            Near(new Point2d(-250, 3.5), second.Entities[1].StartPoint);
            Near(new Point2d(-3.5, -250), second.Entities[1].EndPoint);
            // The second view's name is the typed view name followed by 2 and the same suffix as
            // its alignment.
            Assert.Equal("DView2" + second.Name.Substring("SecondDiagonal".Length), ViewOf(db, second).Name);
            Assert.Equal(new Point3d(0, -1700, 0), ViewOf(db, second).Location);
            Assert.Equal(120, ViewOf(db, second).ElevationMax);
            Assert.NotEmpty(GroundOf(db, second).PVIs);
            Assert.Empty(dialogs.Messages);
        }

        [Fact]
        public void TrumpetSemiDirectFollowsTheDrawnPathWithItsCurveViewAndLabels()
        {
            Database db = Cad.Open(Drawing);
            string reopened = null;
            // The only input is the profile view location. The first step's click closes the form
            // for the path prompt, and the form that opens again goes to the second step.
            Dialogs dialogs = Run("Trumpet", new[] { "-200,-800" }, form =>
            {
                Show(form, "TabPages", "tabPageSemiDirect");
                Click(form, "SemiDirectConn");
            }, form =>
            {
                reopened = ShownTab(form);
                Set(form, "SemiDirectAlignmentName", "Semi");
                Set(form, "ProfileViewNameSD", "SView");
                Set(form, "NoOfCurves", "1");
                Set(form, "Radius1", "30");
                Click(form, "SemiDirProfView");
                Click(form, "CreateSemiDirect");
            });

            // The host's COM lookup for the path prompt fails on Mono; the path is the last entity.
            Assert.Contains("ole32", Assert.Single(dialogs.Messages));
            Assert.Equal("tabPageSemiDirect", reopened);
            Alignment semi = Named(db, "Semi");
            Assert.Equal("AlignmentLine AlignmentArc AlignmentLine", Kinds(semi));
            Assert.Equal(30, ((AlignmentArc)semi.Entities[1]).Radius, 6);
            // A single 90 degree curve of radius 30 at the corner 10,-10 pulls each tangent back
            // by 30, so the arc runs from -20,-10 to 10,20.
            Near(new Point2d(-20, -10), semi.Entities[1].StartPoint);
            Near(new Point2d(10, 20), semi.Entities[1].EndPoint);
            ProfileView view = ViewOf(db, semi);
            Assert.StartsWith("SView", view.Name);
            Assert.Equal(new Point3d(-200, -800, 0), view.Location);
            Assert.NotEmpty(GroundOf(db, semi).PVIs);
            // The parents' design elevations at x -150 and -20, and at y 20 and 150.
            double curve = semi.Entities[1].Length;
            // Stations run 130 from x -150 to -20, then along the curve, then 130 from y 20 to
            // 150.
            Assert.Equal(new[] { 0, 130, 130 + curve, 260 + curve }.Select(s => Math.Round(s, 4)), Labels(db, view, l => l.Station));
            // Nothing is taken off for offset or slope here. For example, x -150 is main station
            // 350, giving 100 + 0.008 × 350 = 102.8; y 150 is connected station 650, giving 110 +
            // 0.002 × 650 = 111.3.
            Assert.Equal(new[] { 102.8, 103.84, 111.04, 111.3 }, Labels(db, view, l => l.Elevation));
        }

        [Fact]
        public void TrumpetSemiDirectRetriedAfterAMissingRadiusFollowsThePath()
        {
            Database db = Cad.Open(Drawing);
            // Drawing a further polyline with a fourth vertex makes it the last entity, which the
            // command then follows instead of Path.
            Cad.Run("PLINE", "-150,-10", "10,-10", "10,150", "150,150", "");
            Dialogs dialogs = Run("Trumpet", new[] { "-200,-800" }, form =>
            {
                Show(form, "TabPages", "tabPageSemiDirect");
                Click(form, "SemiDirectConn");
            }, form =>
            {
                Set(form, "SemiDirectAlignmentName", "Semi");
                Set(form, "ProfileViewNameSD", "SView");
                Set(form, "NoOfCurves", "2");
                Set(form, "Radius1", "30");
                // Radius2 is still empty, so this first attempt shows a message and leaves the
                // form open for the retry below.
                Click(form, "CreateSemiDirect");
                Set(form, "Radius2", "20");
                Click(form, "SemiDirProfView");
                Click(form, "CreateSemiDirect");
            });

            // This is message 1 because the path prompt's message comes first.
            Assert.Equal("Please enter radius!", dialogs.Messages[1]);
            Alignment semi = Named(db, "Semi");
            Assert.Equal("AlignmentLine AlignmentArc AlignmentLine AlignmentArc AlignmentLine", Kinds(semi));
            Assert.Equal(new[] { 30.0, 20.0 }, semi.Entities.OfType<AlignmentArc>().Select(a => Math.Round(a.Radius, 6)));
            // The alignment ends at the new polyline's last vertex, 150,150, which Path does not
            // have.
            Near(new Point2d(150, 150), semi.Entities[4].EndPoint);
        }

        [Fact]
        public void CloverleafMakesALoopOnThePickedSidesWithItsViewForEachQuadrantPickedInThisRun()
        {
            Database db = Cad.Open(Drawing);
            bool lettersTyped = true;
            // After Picks, the answers pair a quadrant point with a view location: quadrant 4's
            // pair first, then quadrant 2's, as the view locations asserted below show.
            Run("Cloverleaf", new[] { "53.5,-53.5", "100,-1500", "-53.5,53.5", "-100,-1700" }, form =>
            {
                Show(form, "TabPages", "tabPageLoops");
                KeyPressEventArgs key = new KeyPressEventArgs('a');
                // OnKeyPress is protected, so it is called by reflection to raise KeyPress on
                // OffsetIn as typing the letter would. A handled event means the letter was
                // refused.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Dialogs.Find<TextBox>(form, "OffsetIn"), new object[] { key });
                lettersTyped = !key.Handled;
                Set(form, "LoopAlignmentName", "Clover");
                Click(form, "SelQuadrant4");
                Click(form, "SelQuadrant2");
                Click(form, "CreateLoops");
                Click(form, "CancelLoops");
            });
            Assert.False(lettersTyped);

            Alignment[] loops = db.ObjectsOf<Alignment>().Where(a => a.Name.StartsWith("Clover")).ToArray();
            // Substring keeps the name up to the quadrant digit and drops the suffix. The names
            // come out in quadrant order, 2 then 4.
            Assert.Equal(new[] { "Clover2", "Clover4" }, loops.Select(a => a.Name.Substring(0, 7)));
            foreach (Alignment loop in loops)
            {
                AlignmentArc arc = loop.Entities.OfType<AlignmentArc>().Single();
                Assert.True(arc.Length > Math.PI * arc.Radius, "more than half a turn");
                Assert.Equal(100, loop.DesignSpeeds.Single().Value);
                Assert.NotEmpty(GroundOf(db, loop).PVIs);
            }
            // No connection overlaps are set here: each loop is its arc alone, left of both roads
            // in quadrant 2 and right of both in quadrant 4.
            Near(new Point2d(-53.5, 3.5), loops[0].Entities[0].StartPoint);
            Near(new Point2d(-3.5, 53.5), loops[0].Entities[0].EndPoint);
            Near(new Point2d(53.5, -3.5), loops[1].Entities[0].StartPoint);
            Near(new Point2d(3.5, -53.5), loops[1].Entities[0].EndPoint);
            Assert.Equal(new Point3d(-100, -1700, 0), ViewOf(db, loops[0]).Location);
            Assert.Equal(new Point3d(100, -1500, 0), ViewOf(db, loops[1]).Location);

            // A second run starts with no quadrant picked.
            Run("Cloverleaf", new string[0], form =>
            {
                Set(form, "LoopAlignmentName", "Again");
                Click(form, "CreateLoops");
                Click(form, "CancelLoops");
            });
            Assert.DoesNotContain(db.ObjectsOf<Alignment>(), a => a.Name.StartsWith("Again"));
        }

        [Fact]
        public void CloverleafOuterConnectionFollowsTheDrawnPath()
        {
            Database db = Cad.Open(Drawing);
            string reopened = null;
            // The only input is the view location. As with the semi-direct path, the form closes
            // for the path prompt and reopens on the outer connection tab.
            Dialogs dialogs = Run("Cloverleaf", new[] { "300,-1900" }, form =>
            {
                Show(form, "TabPages", "tabPageLoops");
                Dialogs.Find<CheckBox>(form, "OC1").Checked = true;
                Click(form, "OuterConnection");
            }, form =>
            {
                reopened = ShownTab(form);
                Set(form, "OCAlignmentName", "Outer");
                Click(form, "CreateOC");
            });

            Assert.Contains("ole32", Assert.Single(dialogs.Messages));
            Assert.Equal("tabPageOuter", reopened);
            Alignment outer = Named(db, "Outer");
            // The alignment takes Path's vertices unchanged: two tangents meeting at 10,-10 with
            // no curve between them.
            Assert.Equal(new[] { new Point2d(-150, -10), new Point2d(10, -10), new Point2d(10, 150) }, outer.Vertices);
            Assert.Equal("AlignmentLine AlignmentLine", Kinds(outer));
            Assert.Equal(new Point3d(300, -1900, 0), ViewOf(db, outer).Location);
            Assert.NotEmpty(GroundOf(db, outer).PVIs);
        }

        [Fact]
        public void AllowOnlyNumDeciPassesDigitsControlKeysAndOneDecimalPoint()
        {
            TextBox box = new TextBox { Text = "3.5" };
            bool Rejected(char c)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                // Handled set to true means the key is refused.
                TrumphetDesign.AllowOnlyNumDeci(box, e);
                return e.Handled;
            }
            Assert.False(Rejected('7'));
            Assert.False(Rejected('\b'));
            Assert.True(Rejected('m'));
            Assert.True(Rejected('-'));
            // The point is refused only because the text already holds one; once the text is 35,
            // the same key passes.
            Assert.True(Rejected('.'));
            box.Text = "35";
            Assert.False(Rejected('.'));
        }

        [Fact]
        public void EmptyNamesShowTheirMessageAndKeepTheDialogOpen()
        {
            Database db = Cad.Open(Drawing);
            bool open = false;
            Dialogs dialogs = Run("Trumpet", new string[0], form =>
            {
                // The first click has no alignment name, the second has a name but no profile view
                // name, and the diagonal tab's click again has no name. Each shows its message
                // without closing the form.
                Click(form, "CreateLoop");
                Set(form, "LoopAlignmentName", "Loop");
                Click(form, "CreateLoop");
                Show(form, "TabPages", "tabPageDiagonal");
                Click(form, "CreateDigonal");
                open = Application.OpenForms.Cast<Form>().Contains(form);
                Click(form, "CancelDiagonal");
            });

            Assert.Equal(new[] { "Please enter alignment name!", "Please enter Profile view name!", "Please enter alignment name!" }, dialogs.Messages);
            Assert.True(open);
            // Only MainRoad and CrossRoad exist afterwards, so none of the refused clicks made an
            // alignment.
            Assert.Equal(2, db.ObjectsOf<Alignment>().Count());
        }
    }
}
