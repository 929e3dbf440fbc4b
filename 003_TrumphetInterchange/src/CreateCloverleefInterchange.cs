using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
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
        }

        string ExtractNumericValue(string text)
        {
            return System.Text.RegularExpressions.Regex.Match(text, @"[\d.,]+").Value;
        }

        /// <summary>Asks for a point in the quadrant and sets the loop's stations on both roads from it.</summary>
        PromptPointResult PickQuadrant(int quadrant, ConnectedAlignmentParams parameters)
        {
            PromptPointResult result = ed.GetPoint(new PromptPointOptions("Select quadrant " + quadrant + " for Loop"));
            if (result.Status == PromptStatus.OK)
            {
                double station = 0;
                double offset = 10;
                Inputs.firstAlign.StationOffset(result.Value.X, result.Value.Y, ref station, ref offset);
                parameters.IncomingParentAlignmentStation = station;
                Inputs.SecdAlign.StationOffset(result.Value.X, result.Value.Y, ref station, ref offset);
                parameters.OutgoingParentAlignmentStation = station;
            }
            return result;
        }

        private void SelQuadrant1_Click(object sender, EventArgs e)
        {
            Inputs.Ptper1 = PickQuadrant(1, Inputs.connectedAlignmentParams1);
            Inputs.pvp1 = Inputs.Ptper1.Value;
        }

        private void SelQuadrant2_Click(object sender, EventArgs e)
        {
            Inputs.Ptper2 = PickQuadrant(2, Inputs.connectedAlignmentParams2);
            Inputs.pvp2 = Inputs.Ptper2.Value;
        }

        private void SelQuadrant3_Click(object sender, EventArgs e)
        {
            Inputs.Ptper3 = PickQuadrant(3, Inputs.connectedAlignmentParams3);
            Inputs.pvp3 = Inputs.Ptper3.Value;
        }

        private void SelQuadrant4_Click(object sender, EventArgs e)
        {
            Inputs.Ptper4 = PickQuadrant(4, Inputs.connectedAlignmentParams4);
            Inputs.pvp4 = Inputs.Ptper4.Value;
        }

        /// <summary>One loop, turning more than 180 degrees, for each quadrant picked.</summary>
        private void CreateLoops_Click(object sender, EventArgs e)
        {
            if (LoopAlignmentName.Text == String.Empty)
            {
                MessageBox.Show("Please enter alignment name!"); return;
            }
            if (LoopCurveRadius.Text == String.Empty)
            {
                MessageBox.Show("Please enter Radius!"); return;
            }
            PromptPointResult[] picks = { Inputs.Ptper1, Inputs.Ptper2, Inputs.Ptper3, Inputs.Ptper4 };
            ConnectedAlignmentParams[] loops = { Inputs.connectedAlignmentParams1, Inputs.connectedAlignmentParams2, Inputs.connectedAlignmentParams3, Inputs.connectedAlignmentParams4 };
            using (DocumentLock doclock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (picks[i] == null || picks[i].Status != PromptStatus.OK) continue;
                        loops[i].CurveRadius = Convert.ToDouble(ExtractNumericValue(LoopCurveRadius.Text));
                        loops[i].OffsetIn = Convert.ToDouble(ExtractNumericValue(OffsetIn.Text));
                        loops[i].OffsetOut = Convert.ToDouble(ExtractNumericValue(OffsetOut.Text));
                        loops[i].GreaterThan180 = true;
                        loops[i].IncomingParentAlignmentId = Inputs.firstAlign.ObjectId;
                        loops[i].OutgoingParentAlignmentId = Inputs.SecdAlign.ObjectId;
                        ObjectId id = Alignment.CreateConnectedAlignment(LoopAlignmentName.Text + (i + 1) + DateTime.Now.ToShortTimeString(),
                            Inputs.firstAlign.SiteId, Inputs.firstAlign.LayerId, Inputs.firstAlign.StyleId, Inputs.labelsetId, loops[i]);
                        Alignment loop = tr.GetObject(id, OpenMode.ForWrite) as Alignment;
                        loop.DesignSpeeds.Add(0, Convert.ToDouble(ExtractNumericValue(designSpeedLoop.Text)));
                    }
                    tr.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            ed.Regen();
        }

        private void OuterConnection_Click(object sender, EventArgs e)
        {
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
            using (DocumentLock doclock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    PolylineOptions plo = new PolylineOptions();
                    foreach (ObjectId id in ed.SelectLast().Value.GetObjectIds())
                    {
                        if (tr.GetObject(id, OpenMode.ForRead).GetRXClass() == RXObject.GetClass(typeof(Polyline)))
                        {
                            plo.PlineId = id;
                        }
                    }
                    AlignmentLabelSetStyle labelSet = tr.GetObject(Inputs.labelsetId, OpenMode.ForRead) as AlignmentLabelSetStyle;
                    Alignment.Create(civildoc, plo, OCAlignmentName.Text + DateTime.Now.ToShortTimeString(),
                        Inputs.firstAlign.SiteName, Inputs.firstAlign.Layer, Inputs.firstAlign.StyleName, labelSet.Name);
                    tr.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            Close();
        }

        private void CancelOC_Click(object sender, EventArgs e)
        {
            Inputs.OCcancel = true;
            Close();
        }
    }
}
