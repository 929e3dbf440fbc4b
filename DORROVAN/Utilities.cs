/*
 * Adds two Civil 3D commands. AddAlignmentStyle builds an alignment segment table style named
 * "Tablestyle 02" with fixed columns, unless one with that name already exists. InsertDtoI adds a
 * "Depth To InvertBand" data band under a chosen profile view, comparing two picked profiles. Each
 * command does its work in one transaction and commits only after every step has succeeded. Errors
 * from AutoCAD are shown in a message box rather than raised. The load, unload and event handlers
 * do no work, apart from a message box in the dragging handler.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using TableStyle = Autodesk.Civil.DatabaseServices.Styles.TableStyle;
using System.Linq;
using Autodesk.Civil;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.ApplicationServices;

namespace DORROVAN
{
    public partial class Utilities : IExtensionApplication
    {
        /// <summary>
        /// Load hook that IExtensionApplication requires; it sets nothing up here.
        /// </summary>
        public void Initialize()
        {
        }
        void DocumentManager_DocumentActivated()
        {
        }
        private void Object_Modified(object sender, ObjectEventArgs e)
        {
        }
        /// <summary>
        /// Shows a message box each time it receives a dragging event, which tells you whether it
        /// has been wired up.
        /// </summary>
        private void Pipe_Moved(object sender, DraggingEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Event is triggered");
        }
        public void Terminate()
        {
        }

        [CommandMethod("AddAlignmentStyle")]
        public static void AddAlignmentStyle()
        {
            try
            {
                // Styles come from the Civil document, while the transaction and the editor come
                // from the active AutoCAD document.
                var cdoc = CivilApplication.ActiveDocument;
                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    TableStylesRoot tableStylesRoot = cdoc.Styles.TableStyles;
                    TableStyleCollection tblStyles = tableStylesRoot.AlignmentSegmentTableStyles;
                    // Looks for an existing style with the target name; a match returns at once,
                    // which disposes the transaction uncommitted and leaves the drawing unchanged.
                    for (int i = 0; i < tblStyles.Count; i++)
                    {
                        TableStyle st = null;
                        try
                        {
                            // GetObject on an ObjectId runs in the top transaction, which here is
                            // tr.
                            st = tblStyles[i].GetObject(OpenMode.ForWrite) as TableStyle;
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                        if (st.Name == "Tablestyle 02")
                        {
                            return;
                        }
                    }
                    // The new style is then looked up by name again, to get the object that can be
                    // edited.
                    tblStyles.Add("Tablestyle 02");
                    TableStyle newTableStyle = null;
                    try
                    {
                        newTableStyle = tblStyles["Tablestyle 02"].GetObject(OpenMode.ForWrite) as TableStyle;
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                    newTableStyle.Title = "Alignment Geometry For <[Name(CP)]>";
                    ColumnStyleCollection colstyles = newTableStyle.ColumnStyles;
                    // Walks down from the last index to 1, so index 0 is never removed: with 5
                    // columns, indices 4, 3, 2, 1 go and one column is left.
                    int count = colstyles.Count - 1;
                    for (int i = count; i > 0; i--)
                    {
                        try
                        {
                            colstyles.RemoveAt(i);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                    }
                    SegmentColumnStyle defstyle = null;
                    // Keeps the last column whose runtime type name contains "SegmentColumnStyle";
                    // after the removal above, only the one remaining column can match.
                    for (int i = 0; i < colstyles.Count; i++)
                    {
                        object colstyle = colstyles[i];
                        if (colstyle.GetType().ToString().Contains("SegmentColumnStyle"))
                        {
                            defstyle = colstyle as SegmentColumnStyle;
                        }
                    }
                    {
                        try
                        {
                            // Add appends a column at the end, so Count - 1 always refers to the
                            // column just added. The columns end up in this order: the kept
                            // column, PT, Chainage, Easting, Northing, Length, Bearing, Spiral
                            // Offset.
                            colstyles.Add();
                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "PT";
                            SegmentColumnStyle ptColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            // Each column sets text for three row kinds: plain segments, curves or
                            // spirals, and spiral-curve-spiral groups. An empty string leaves that
                            // row kind blank in this column.
                            ptColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "PT");
                            ptColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "PC");
                            ptColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "");
                            colstyles.Add();
                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "Chainage";
                            SegmentColumnStyle chainageColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            // The field codes inside these strings are passed to Civil 3D exactly
                            // as written; change them only together with the label format they
                            // belong to.
                            chainageColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "Start = <[Start Station(Uft|FS|P2|RN|AP|Sn|TP|B2|EN|W0|OF)]> \nEnd = <[End Station(Uft|FS|P2|RN|AP|Sn|TP|B2|EN|W0|OF)]>");
                            chainageColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "Start = <[Start Station(Uft|FS|P2|RN|AP|Sn|TP|B2|EN|W0|OF)]> \nEnd = <[End Station(Uft|FS|P2|RN|AP|Sn|TP|B2|EN|W0|OF)]>");
                            chainageColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "Start = <[Start Station(Uft|FS|P2|RN|AP|Sn|TP|B2|EN|W0|OF)]> \nEnd = <[End Station(Uft|FS|P2|RN|AP|Sn|TP|B2|EN|W0|OF)]>");


                            colstyles.Add();
                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "Easting";
                            SegmentColumnStyle eastingColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            eastingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "<[Start Easting(Uft|P4|RN|AP|GC|UN|Sn|OF)]>");
                            eastingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "<[Start Easting(Uft|P4|RN|AP|GC|UN|Sn|OF)]>");
                            eastingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "<[Start Easting(Uft|P4|RN|AP|GC|UN|Sn|OF)]>");


                            colstyles.Add();
                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "Northing";
                            SegmentColumnStyle northingColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            northingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "<[Start Northing(Uft|P4|RN|AP|GC|UN|Sn|OF)]>");
                            northingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "<[Start Northing(Uft|P4|RN|AP|GC|UN|Sn|OF)]>");
                            northingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "<[Start Northing(Uft|P4|RN|AP|GC|UN|Sn|OF)]>");

                            colstyles.Add();
                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "Length";
                            SegmentColumnStyle lengthColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            lengthColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "<[Length(Uft|P2|RN|AP|GC|UN|Sn|OF)]>");
                            lengthColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "<[Length(Uft|P2|RN|AP|GC|UN|Sn|OF)]>");
                            lengthColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "<[Length(Uft|P2|RN|AP|GC|UN|Sn|OF)]>");
                            colstyles.Add();

                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "Bearing";
                            SegmentColumnStyle bearingColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            // Straight segments show the tangent direction, curves or spirals show
                            // the chord direction, and spiral-curve-spiral rows show nothing.
                            bearingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "<[Tangent Direction(Udeg|FDMSdSp|MB|P4|RN|DSn|CU|AP|EN|DZY|OF)]>");
                            bearingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "<[Chord Direction(Udeg|FDMSdSp|MB|P4|RN|DSn|CU|AP|EN|DZY|OF)]>");
                            bearingColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "");

                            colstyles.Add();

                            colstyles[colstyles.Count - 1].HeaderStringFormatted = "Spiral Offset";
                            SegmentColumnStyle spiralOffsetColumn = colstyles[colstyles.Count - 1] as SegmentColumnStyle;
                            spiralOffsetColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataString, "");
                            spiralOffsetColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataCurveOrSpiral, "");
                            spiralOffsetColumn.SetContentStringFormatted(TableSegmentDataType.aecTableSegmentDataSpiralCurveSpiral, "<[P(Uft|P2|RN|AP|GC|UN|Sn|OF)]>");

                            // The sorting column is set by index, so it depends on the column
                            // order built above.
                            newTableStyle.SortingColumn = 3;
                            TableSortingOrderType order = newTableStyle.SortingOrder;
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                            // Leaving without Commit discards the half-built style.
                            return;
                        }


                    }
                    // Commit is reached only when no column step threw, so the style is saved
                    // complete or not at all.
                    tr.Commit();
                }
                // Written only on the success path; the early return for an existing style skips
                // this message.
                ed.WriteMessage("Table Style Added");

            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                // Catches AutoCAD errors thrown outside the inner handlers, such as a failed
                // transaction start or commit, and shows them in a message box.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        [CommandMethod("InsertDtoI")]
        public static void InsertDtoI()
        {
            var cdoc = CivilApplication.ActiveDocument;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Autodesk.Civil.DatabaseServices.ProfileView profview = null;
            ObjectId profviewId = ObjectId.Null;

            // One transaction covers every prompt and the band edit. Any return before Commit
            // disposes it and leaves the drawing unchanged, and it also skips the regen below.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {

                try
                {


                    PromptEntityOptions viewpt = new PromptEntityOptions("\nSelect ProfileView:");
                    viewpt.SetRejectMessage("..not a ProfileView, try again.");
                    // Passing true makes the match exact, so only ProfileView objects can be
                    // picked, not subclasses.
                    viewpt.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.ProfileView), true);
                    PromptEntityResult viewres = ed.GetEntity(viewpt);

                    if (viewres.Status != PromptStatus.OK) return;
                    profviewId = viewres.ObjectId;

                    // Opened for write because its bottom bands are replaced further down.
                    profview = (Autodesk.Civil.DatabaseServices.ProfileView)profviewId.GetObject(OpenMode.ForWrite);
                    Autodesk.Civil.DatabaseServices.ProfileViewBandItemCollection bandcoll = profview.Bands.GetBottomBandItems();

                    BandStyleCollection profviewBandStyles = cdoc.Styles.BandStyles.ProfileViewProfileDataBandStyles;
                    // If the drawing has no profile data band style with this exact name, the
                    // command ends silently with nothing changed.
                    if (!profviewBandStyles.Contains("Depth To InvertBand")) return;
                    BandStyle boundStyle = (BandStyle)profviewBandStyles["Depth To InvertBand"].GetObject(OpenMode.ForRead);

                    viewpt = new PromptEntityOptions("\nSelect Surface Profile:");
                    viewpt.SetRejectMessage("..not a Profile, try again.");
                    // New prompt options for the profile picks, so only a profile is accepted at
                    // these prompts, not a profile view.
                    viewpt.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.Profile), true);
                    viewres = ed.GetEntity(viewpt);

                    if (viewres.Status != PromptStatus.OK) return;
                    var survprofid = viewres.ObjectId;
                    Autodesk.Civil.DatabaseServices.Profile survprof = (Autodesk.Civil.DatabaseServices.Profile)survprofid.GetObject(OpenMode.ForRead);

                    // Reuses the same options, so this prompt keeps the profile-only filter and
                    // the reject message; only the prompt text changes.
                    viewpt.Message = "\nSelect Created Profile:";
                    viewres = ed.GetEntity(viewpt);
                    if (viewres.Status != PromptStatus.OK) return;
                    var croprofid = viewres.ObjectId;

                    double startstat = survprof.StartingStation;
                    double endstat = survprof.EndingStation;


                    // Add appends the new band item, so Last() from System.Linq returns that item
                    // for each property set that follows.
                    bandcoll.Add(boundStyle.Id);
                    bandcoll.Last().Gap = 0.000;
                    bandcoll.Last().ShowLabels = true;
                    bandcoll.Last().MajorInterval = 100.000;
                    bandcoll.Last().MinorInterval = 5.0;
                    // The band compares the two profiles: the surface profile is the first one and
                    // the created profile is the second.
                    bandcoll.Last().Profile1Id = survprofid;
                    bandcoll.Last().Profile2Id = croprofid;

                    // Passes the edited collection back to the view, so the added band is applied
                    // to the profile view.
                    profview.Bands.SetBottomBandItems(bandcoll);

                    tr.Commit();
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                {

                    // Runs after the try block whether or not the commit happened, while the
                    // transaction is still open, so the profile view is redrawn.
                    Autodesk.AutoCAD.Internal.Utils.RegenEntity(profviewId);
                }
            }

        }
    }
}
