/*
 * Drives the Cloverleaf dialog over two roads whose ids the command left in Inputs.mrper and
 * Inputs.crper. Each quadrant button projects a picked point onto both roads, keeping the stations
 * and signed offsets in that quadrant's ConnectedAlignmentParams, and stores the pick and a
 * profile-view point in Inputs. CreateLoops later turns every quadrant with an OK pick into a
 * connected alignment, using the dialog's radius, offset sizes and design speed, each with its own
 * profile view. The outer tab builds an alignment from the last polyline in the drawing, while
 * OuterConnection and the cancel buttons only record choices in Inputs and close. Quadrants must
 * be picked before CreateLoops runs, since it reads only what the picks left in Inputs.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;

namespace TrumphetInterchange
{
    /// <summary>
    /// The Cloverleaf dialog: a loop in each picked quadrant (tab 1), and an outer connection from
    /// the last drawn polyline (tab 2), both between the two roads picked by the command.
    /// </summary>
    public partial class CreateCloverleefInterchange : Form
    {
        private void CloverleefInterchangeUI_Load(object sender, EventArgs e)
        {
            LoopCurveRadius.Text = 50.ToString() + " m";
            OffsetIn.Text = 3.5.ToString() + " m";
            OffsetOut.Text = 3.5.ToString() + " m";
            designSpeedLoop.Text = 100.ToString() + " Km/hr";
            // A new dialog on its loop tab starts with no quadrant picked.
            if (TabPages.SelectedTab == tabPageLoops)
                Inputs.Ptper1 = Inputs.Ptper2 = Inputs.Ptper3 = Inputs.Ptper4 = null;
        }

        string ExtractNumericValue(string text)
        {
            return System.Text.RegularExpressions.Regex.Match(text, @"[\d.,]+").Value;
        }

        /// <summary>
        /// Asks for a point in the quadrant and sets the loop's stations on both roads from it, and
        /// the sides as the signs of its offsets (CreateLoops sets their lengths); then asks for the
        /// point of the loop's profile view.
        /// </summary>
        PromptPointResult PickQuadrant(int quadrant, ConnectedAlignmentParams parameters, out Point3d viewPoint)
        {
            // On a cancelled pick the result is returned unchanged, so the caller stores a non-OK
            // result and CreateLoops skips that quadrant.
            PromptPointResult result = ed.GetPoint(new PromptPointOptions("Select quadrant " + quadrant + " for Loop"));
            // The out parameter must be assigned on every path, so it gets the pick's value even
            // when the pick failed.
            viewPoint = result.Value;
            if (result.Status == PromptStatus.OK)
            {
                // The alignments the command opened closed with its transaction, so they are
                // opened again by their ids.
                using Transaction tr = db.TransactionManager.StartTransaction();
                Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                double station = 0;
                double offset = 10;
                // Only the sign of this offset survives: CreateLoops keeps the side and replaces
                // the size with the dialog's Offset in.
                Inputs.firstAlign.StationOffset(result.Value.X, result.Value.Y, ref station, ref offset);
                parameters.IncomingParentAlignmentStation = station;
                parameters.OffsetIn = offset;
                // The same station and offset variables are reused, so the values for the second
                // road overwrite those of the first after they are stored.
                Inputs.SecdAlign.StationOffset(result.Value.X, result.Value.Y, ref station, ref offset);
                parameters.OutgoingParentAlignmentStation = station;
                parameters.OffsetOut = offset;
                viewPoint = ed.GetPoint(new PromptPointOptions("Select point for profile view")).Value;
            }
            return result;
        }

        private void SelQuadrant1_Click(object sender, EventArgs e)
        {
            // Each button fills only its own params object and slot; clicking it again replaces
            // the earlier pick.
            Inputs.Ptper1 = PickQuadrant(1, Inputs.connectedAlignmentParams1, out Point3d viewPoint);
            Inputs.pvp1 = viewPoint;
        }

        private void SelQuadrant2_Click(object sender, EventArgs e)
        {
            Inputs.Ptper2 = PickQuadrant(2, Inputs.connectedAlignmentParams2, out Point3d viewPoint);
            Inputs.pvp2 = viewPoint;
        }

        private void SelQuadrant3_Click(object sender, EventArgs e)
        {
            Inputs.Ptper3 = PickQuadrant(3, Inputs.connectedAlignmentParams3, out Point3d viewPoint);
            Inputs.pvp3 = viewPoint;
        }

        private void SelQuadrant4_Click(object sender, EventArgs e)
        {
            Inputs.Ptper4 = PickQuadrant(4, Inputs.connectedAlignmentParams4, out Point3d viewPoint);
            Inputs.pvp4 = viewPoint;
        }

        /// <summary>
        /// The new alignment's profile view at the point, with the band set and style of the first
        /// road's first profile view, and its ground profile sampled on the surface, as the Trumpet
        /// ramps get them.
        /// </summary>
        void CreateProfileView(ObjectId alignmentId, Point3d point, string name)
        {
            // Needs Inputs.firstAlign to be open already, and the first road must have at least
            // one profile view; otherwise indexing the empty id collection throws, the message is
            // shown and nothing is committed.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    ProfileView pv = tr.GetObject(Inputs.firstAlign.GetProfileViewIds()[0], OpenMode.ForRead) as ProfileView;
                    // The first road's bands are saved as a new band set style, named with the
                    // time, for the new view.
                    ObjectId bandSetStyle = pv.Bands.SaveAsBandSetStyle("CloverleafPv" + DateTime.Now.ToShortTimeString());
                    ProfileView.Create(alignmentId, point, name + " View", bandSetStyle, pv.StyleId);
                    // The ground line is sampled on Inputs.tinSurface, placed on the first road's
                    // layer, with the first profile style and label set style of the drawing.
                    Profile.CreateFromSurface("Ground Profile" + DateTime.Now.ToShortTimeString(), alignmentId, Inputs.tinSurface, Inputs.firstAlign.LayerId,
                        civildoc.Styles.ProfileStyles[0], civildoc.Styles.LabelSetStyles.ProfileLabelSetStyles[0]);
                    tr.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>One loop, turning more than 180 degrees, for each quadrant picked.</summary>
        private void CreateLoops_Click(object sender, EventArgs e)
        {
            // Only empty fields are refused here; text that is not a number fails later, inside
            // the transaction.
            if (LoopAlignmentName.Text == String.Empty)
            {
                MessageBox.Show("Please enter alignment name!"); return;
            }
            if (LoopCurveRadius.Text == String.Empty)
            {
                MessageBox.Show("Please enter Radius!"); return;
            }
            // Index i of all three arrays is quadrant i + 1.
            PromptPointResult[] picks = { Inputs.Ptper1, Inputs.Ptper2, Inputs.Ptper3, Inputs.Ptper4 };
            ConnectedAlignmentParams[] loops = { Inputs.connectedAlignmentParams1, Inputs.connectedAlignmentParams2, Inputs.connectedAlignmentParams3, Inputs.connectedAlignmentParams4 };
            Point3d[] viewPoints = { Inputs.pvp1, Inputs.pvp2, Inputs.pvp3, Inputs.pvp4 };
            // An exception in any quadrant shows its message and leaves the transaction
            // uncommitted, so loops made earlier in the same click are not kept either.
            using (DocumentLock doclock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                    Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                    for (int i = 0; i < 4; i++)
                    {
                        // Skipped when the quadrant was never picked (the load reset it to null)
                        // or its pick was cancelled.
                        if (picks[i] == null || picks[i].Status != PromptStatus.OK) continue;
                        loops[i].CurveRadius = Convert.ToDouble(ExtractNumericValue(LoopCurveRadius.Text));
                        // Each end keeps the side of its road that the quadrant was picked on.
                        loops[i].OffsetIn = (loops[i].OffsetIn < 0 ? -1 : 1) * Convert.ToDouble(ExtractNumericValue(OffsetIn.Text));
                        // Example: a pick 8.1 to the right of the second road and "3.5 m" give
                        // 3.5; a pick on its left gives -3.5.
                        loops[i].OffsetOut = (loops[i].OffsetOut < 0 ? -1 : 1) * Convert.ToDouble(ExtractNumericValue(OffsetOut.Text));
                        // Every loop is built as the long way round, turning more than 180
                        // degrees.
                        loops[i].GreaterThan180 = true;
                        loops[i].IncomingParentAlignmentId = Inputs.firstAlign.ObjectId;
                        loops[i].OutgoingParentAlignmentId = Inputs.SecdAlign.ObjectId;
                        // The name is the typed text, the quadrant number and the time, for
                        // example quadrant 2 gives the text followed by "2" and the time.
                        string name = LoopAlignmentName.Text + (i + 1) + DateTime.Now.ToShortTimeString();
                        ObjectId id = Alignment.CreateConnectedAlignment(name,
                            Inputs.firstAlign.SiteId, Inputs.firstAlign.LayerId, Inputs.firstAlign.StyleId, Inputs.labelsetId, loops[i]);
                        Alignment loop = tr.GetObject(id, OpenMode.ForWrite) as Alignment;
                        // One design speed from station 0 covers the whole loop: "100 Km/hr" gives
                        // 100.
                        loop.DesignSpeeds.Add(0, Convert.ToDouble(ExtractNumericValue(designSpeedLoop.Text)));
                        CreateProfileView(id, viewPoints[i], name);
                    }
                    tr.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // Regenerates after every click, whether or not the loops were committed.
            ed.Regen();
        }

        private void OuterConnection_Click(object sender, EventArgs e)
        {
            // Only records the choice and the checkbox states in Inputs and closes; this form
            // draws nothing for them.
            Inputs.IsOuterCnnClick = true;
            Inputs.OC1checked = OC1.Checked;
            Inputs.OC2checked = OC2.Checked;
            Inputs.OC3checked = OC3.Checked;
            Inputs.OC4checked = OC4.Checked;
            Close();
        }

        private void CancelLoops_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>An alignment along the last drawn polyline, as the semi-direct ramp is made.</summary>
        private void CreateOC_Click(object sender, EventArgs e)
        {
            if (OCAlignmentName.Text == String.Empty)
            {
                MessageBox.Show("Please enter alignment name!"); return;
            }
            // The profile view point is asked before any check of the drawing, and its status is
            // not looked at.
            Inputs.OCPVP = ed.GetPoint(new PromptPointOptions("Select point for profile view")).Value;
            using (DocumentLock doclock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                    PolylineOptions plo = new PolylineOptions();
                    // If the last selection holds several polylines, the last one wins; with none,
                    // PlineId keeps its default id.
                    foreach (ObjectId id in ed.SelectLast().Value.GetObjectIds())
                    {
                        // The class must match exactly, so only Polyline itself passes, not
                        // classes derived from it.
                        if (tr.GetObject(id, OpenMode.ForRead).GetRXClass() == RXObject.GetClass(typeof(Polyline)))
                        {
                            plo.PlineId = id;
                        }
                    }
                    // Alignment.Create takes style and label set names, not ids, so the label set
                    // is opened to read its name.
                    AlignmentLabelSetStyle labelSet = tr.GetObject(Inputs.labelsetId, OpenMode.ForRead) as AlignmentLabelSetStyle;
                    string name = OCAlignmentName.Text + DateTime.Now.ToShortTimeString();
                    ObjectId alignmentId = Alignment.Create(civildoc, plo, name,
                        Inputs.firstAlign.SiteName, Inputs.firstAlign.Layer, Inputs.firstAlign.StyleName, labelSet.Name);
                    CreateProfileView(alignmentId, Inputs.OCPVP, name);
                    tr.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // The form closes whether or not the alignment was created.
            Close();
        }

        private void CancelOC_Click(object sender, EventArgs e)
        {
            // Only this cancel sets OCcancel; the loop tab's cancel sets no flag.
            Inputs.OCcancel = true;
            Close();
        }
    }
}
