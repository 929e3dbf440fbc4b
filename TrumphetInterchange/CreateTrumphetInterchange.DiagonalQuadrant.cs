/*
 * Event handlers on the interchange form for choosing the diagonal quadrants. One button clears
 * the diagonal flag and closes the form. The other takes a picked point and projects it onto the
 * main and cross alignments, which are reopened by their ids. The resulting stations become the
 * incoming and outgoing parent stations of the connected alignment, and a second point is then
 * read for the mirrored diagonal.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;
using Civil = Autodesk.Civil;

namespace TrumphetInterchange
{
    public partial class CreateTrumphetInterchange : System.Windows.Forms.Form
    {
        private void button2_Click(object sender, EventArgs e)
        {

            // The flag is cleared before closing, so the dismissed form records that no diagonal
            // was chosen.
            Inputs.isDiagonalSelected = false;
            this.Close();

        }

        private void button6_Click(object sender, EventArgs e)
        {
            try
            {
                PromptPointOptions ppo = new PromptPointOptions("Select quadrant for Diagonal");
                Inputs.Ptper = ed.GetPoint(ppo);
                // A cancelled pick leaves the stations as they were.
                if (Inputs.Ptper.Status != PromptStatus.OK)
                    return;
                Point3d pts = Inputs.Ptper.Value;
                // StationOffset writes both values through ref, so the starting offset of 10 is
                // replaced, and only the station is used.
                double station = 0.0, off = 10.0;
                // The alignments the command opened closed with its transaction, so they are
                // opened again by their ids.
                using Transaction tr = db.TransactionManager.StartTransaction();
                Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;
                Inputs.firstAlign.StationOffset(pts.X, pts.Y, ref station, ref off);

                // The station must be copied here, because the next call reuses the same variable
                // and overwrites it with the cross alignment's station.
                Inputs.connectedAlignmentParams.IncomingParentAlignmentStation = station;
                Inputs.SecdAlign.StationOffset(pts.X,pts.Y,ref station,ref off);
                Inputs.connectedAlignmentParams.OutgoingParentAlignmentStation = station;
                PromptPointOptions ppoMirror = new PromptPointOptions("\nSelect quadrant for Second Diagonal");
                Inputs.pointresForMirror = ed.GetPoint(ppoMirror);
                Inputs.ptMirror = Inputs.pointresForMirror.Value;
            }
            catch (System.Exception ex)
            {
                // Any exception from the picks, the transaction or the projections ends the
                // handler here, and its message is shown to the user.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
