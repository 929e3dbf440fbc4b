/*
 * Defines the Trumpet and Cloverleaf commands for Civil 3D. Each asks for a main alignment, a
 * connected alignment and a TIN surface, stores them in Inputs, and then shows a design dialog one
 * or more times. Flags the dialogs leave in Inputs decide each next round. Between rounds LineDraw
 * finds the running AutoCAD application through COM and starts a POLYLINE command, so the user can
 * sketch a path. LoopQuadrant turns a picked point into stations on both alignments and uses the
 * static doc, ed and db fields, so a command must have run first to set them.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Civil.ApplicationServices;
using System.Windows.Forms;

#pragma warning disable CA1416

namespace TrumphetInterchange
{
    public class TrumphetDesign
    {
        /// <summary>
        /// From OffsetClothoid to OffsetBiQuadratic, each Offset member equals the like-named base
        /// member plus 1048576; for example, Clothoid 256 plus 1048576 gives OffsetClothoid
        /// 1048832.
        /// </summary>
        public enum SpiralType
        {
            Clothoid = 256,
            SineHalfWave = 257,
            JapaneseCubic = 258,
            Bloss = 259,
            CubicParabola = 260,
            Sinusoidal = 261,
            BiQuadratic = 262,
            NSWCubic = 264,
            OffsetClothoid = 1048832,
            OffsetHalfWaveLenDimnTangent = 1048833,
            OffsetJapaneseCubic = 1048834,
            OffsetBloss = 1048835,
            OffsetCubicParabola = 1048836,
            OffsetSinusoidal = 1048837,
            OffsetBiQuadratic = 1048838,
            OffsetHalfWaveLenDimnTangent2 = 1048839,
            OffsetInvalidSpiralType = 268435455

        }

        /// <summary>
        /// With PreserveSig set to false, a failing HRESULT from these imports is thrown as an
        /// exception, which is what the fallback in GetActiveObject(string) relies on.
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        static extern void CLSIDFromProgIDEx([MarshalAs(UnmanagedType.LPWStr)] string progId, out Guid clsid);

        [DllImport("ole32.dll", PreserveSig = false)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        static extern void CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string progId, out Guid clsid);

        /// <summary>
        /// Returns the running COM object registered for the CLSID and throws when none is
        /// registered, because PreserveSig is false.
        /// </summary>
        [DllImport("oleaut32.dll", PreserveSig = false)]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        static extern void GetActiveObject(ref Guid rclsid, IntPtr reserved,
       [MarshalAs(UnmanagedType.Interface)] out object ppunk);


        private ObjectId siteId = ObjectId.Null;
        private ObjectId layerId = ObjectId.Null;
        private ObjectId styleId = ObjectId.Null;

        /// <summary>
        /// Each command sets these fields again on every run, so they point at the document that
        /// was active when a command last started.
        /// </summary>
        public static CivilDocument civildoc = null;
        public static Autodesk.AutoCAD.ApplicationServices.Document doc = null;
        public static Editor ed = null;
        public static Database db = null;
        public static ConnectedAlignmentParams connectedAlignmentParams = new ConnectedAlignmentParams();
        public static string alignName = null;
        public static PromptPointResult Ptper = null;
        public static PromptEntityOptions align1 = null, align2 = null, tinSur = null;
        public static IAcadApplication app = null;

        //Loop
        [CommandMethod("Trumpet", CommandFlags.Session)]
        public void TrumphetDesignInterchange()
        {
            // The active document can change between runs, so every handle is read again here
            // rather than kept from an earlier run.
            civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // A cancelled prompt returns inside the using block, so the transaction is
                // disposed without Commit and no dialog opens. An exception is shown, and no
                // dialog opens either.
                try
                {

                    // SetRejectMessage runs before AddAllowedClass because the AutoCAD prompt API
                    // requires a reject message before any class is added; passing true accepts
                    // only the exact Alignment class.
                    align1 = new PromptEntityOptions("Select main road alignment");
                    align1.SetRejectMessage("Selected entity is not an alignment!");
                    align1.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.Alignment), true);
                    Inputs.mrper = ed.GetEntity(align1);
                    if (Inputs.mrper.Status == PromptStatus.OK)
                    {
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        align2 = new PromptEntityOptions("Select connected road alignment");
                        align2.SetRejectMessage("Selected entity is not an alignment!");
                        align2.AddAllowedClass(typeof(Alignment), true);
                        Inputs.crper = ed.GetEntity(align2);

                        if (Inputs.crper.Status == PromptStatus.OK)
                        {
                            Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;

                            // To gey tin surface
                            tinSur = new PromptEntityOptions("Select Tin surface of alignments");
                            tinSur.SetRejectMessage("Selected entity is not Tin surface!");
                            tinSur.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.TinSurface), true);
                            PromptEntityResult tinsurfacealiginment = ed.GetEntity(tinSur);
                            if (tinsurfacealiginment.Status == PromptStatus.OK)
                            {
                                // Only the ObjectId is kept, since the surface object itself is
                                // tied to this transaction.
                                TinSurface surfaceObj = tr.GetObject(tinsurfacealiginment.ObjectId, OpenMode.ForRead) as TinSurface;
                                Inputs.tinSurface = surfaceObj.ObjectId;

                                // Indexing the first label set style throws when the drawing has
                                // none, and that exception lands in the catch below, so no dialog
                                // opens.
                                Inputs.labelsetId = civildoc.Styles.LabelSetStyles.AlignmentLabelSetStyles[0];

                            }
                            else
                                return;

                        }
                        else
                            return;
                    }
                    else
                        return;

                    // Reached only when all three selections succeed.
                    tr.Commit();

                }
                catch (System.Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message);
                    return;
                }

            }
            // The first dialog always opens on tab 1.
            Inputs.SelectedTab = 1;
            using (CreateTrumphetInterchange ct = new CreateTrumphetInterchange())
            {
                ct.ShowDialog();
            }


            // The flags read from here on are set by the dialog that just closed, so each check
            // follows the previous dialog round.
            if (Inputs.isDiagonalSelected)
            {
                Inputs.SelectedTab = 2;
                using (CreateTrumphetInterchange ct = new CreateTrumphetInterchange())
                {
                    ct.ShowDialog();
                }
            }
            // LineDraw clears DrawPathClick, so the flag is set back to true inside the using
            // block before the dialog shows and cleared once it closes.
            if (Inputs.DrawPathClick)
            {
                LineDraw();
                using (CreateTrumphetInterchange ct = new CreateTrumphetInterchange())
                {
                    Inputs.DrawPathClick = true;
                    ct.ShowDialog();
                }

                Inputs.DrawPathClick = false;
            }
            // The semi-direct round can request its own path drawing, which is handled by the same
            // draw-then-reopen sequence.
            if (Inputs.isSemiDirectSelected)
            {
                using (CreateTrumphetInterchange ct = new CreateTrumphetInterchange())
                {
                    Inputs.SelectedTab = 3;
                    ct.ShowDialog();
                }
                if (Inputs.DrawPathClick)
                {
                    LineDraw();
                    using (CreateTrumphetInterchange ct = new CreateTrumphetInterchange())
                    {
                        Inputs.DrawPathClick = true;
                        ct.ShowDialog();
                    }
                    Inputs.DrawPathClick = false;
                }
            }

            align1 = null;
            align2 = null;

        }

        //Cloverleef
        [CommandMethod("Cloverleaf", CommandFlags.Session)]
        public void CloverleefInterchange()
        {
            civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {

                    align1 = new PromptEntityOptions("Select main road alignment");
                    align1.SetRejectMessage("Selected entity is not an alignment!");
                    align1.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.Alignment), true);
                    Inputs.mrper = ed.GetEntity(align1);
                    if (Inputs.mrper.Status == PromptStatus.OK)
                    {
                        Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
                        align2 = new PromptEntityOptions("Select connected road alignment");
                        align2.SetRejectMessage("Selected entity is not an alignment!");
                        align2.AddAllowedClass(typeof(Alignment), true);
                        Inputs.crper = ed.GetEntity(align2);

                        if (Inputs.crper.Status == PromptStatus.OK)
                        {
                            Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;

                            // To gey tin surface
                            tinSur = new PromptEntityOptions("Select Tin surface of alignments");
                            tinSur.SetRejectMessage("Selected entity is not Tin surface!");
                            tinSur.AddAllowedClass(typeof(TinSurface), true);
                            PromptEntityResult tinsurfacealiginment = ed.GetEntity(tinSur);
                            if (tinsurfacealiginment.Status == PromptStatus.OK)
                            {
                                TinSurface surfaceObj = tr.GetObject(tinsurfacealiginment.ObjectId, OpenMode.ForRead) as TinSurface;
                                Inputs.tinSurface = surfaceObj.ObjectId;

                                Inputs.labelsetId = civildoc.Styles.LabelSetStyles.AlignmentLabelSetStyles[0];

                            }
                            else
                                return;

                        }
                        else
                            return;
                    }
                    else
                        return;

                    tr.Commit();

                }
                catch (System.Exception e)
                {
                    MessageBox.Show(e.Message);
                    return;
                }

            }

            // The Cloverleaf dialog opens on whatever SelectedTab holds, which is 1 after a
            // previous Cloverleaf run ends.
            using (CreateCloverleefInterchange cf = new CreateCloverleefInterchange())
            {
                cf.ShowDialog();
            }
            // Each checked outer connection gets one round, in order 1 to 4: the polyline command
            // is started and the dialog reopens on tab 2. With OC1checked and OC3checked set, for
            // example, there are two rounds.
            if (Inputs.IsOuterCnnClick)
            {
                if (Inputs.OC1checked)
                {
                    LineDraw();

                    Inputs.SelectedTab = 2;
                    using (CreateCloverleefInterchange cf = new CreateCloverleefInterchange())
                    {
                        cf.ShowDialog();
                    }
                }


                if (Inputs.OC2checked)
                {

                    LineDraw();

                    Inputs.SelectedTab = 2;
                    using (CreateCloverleefInterchange cf = new CreateCloverleefInterchange())
                    {
                        cf.ShowDialog();
                    }
                }

                if (Inputs.OC3checked)
                {


                    LineDraw();

                    Inputs.SelectedTab = 2;
                    using (CreateCloverleefInterchange cf = new CreateCloverleefInterchange())
                    {
                        cf.ShowDialog();
                    }

                }

                if (Inputs.OC4checked)
                {

                    LineDraw();

                    Inputs.SelectedTab = 2;
                    using (CreateCloverleefInterchange cf = new CreateCloverleefInterchange())
                    {
                        cf.ShowDialog();
                    }


                }
            }
            // The quadrant flags and the tab are reset so the next Cloverleaf run starts from tab
            // 1 with nothing checked.
            Inputs.OC1checked = false;
            Inputs.OC2checked = false;
            Inputs.OC3checked = false;
            Inputs.OC4checked = false;
            Inputs.SelectedTab = 1;

        }

        /// <summary>
        /// If the COM lookup fails, the error is shown and the static app keeps its earlier value,
        /// so a command is sent only after some lookup has succeeded.
        /// </summary>
        public static void LineDraw()
        {
            try
            {
                app = (IAcadApplication)GetActiveObject("AutoCAD.Application.25");
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "TrumphetInterchange", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            if (app != null)
                app.ActiveDocument.SendCommand("POLYLINE ");

            // Cleared here, so callers that still need DrawPathClick set it to true again
            // afterwards.
            Inputs.DrawPathClick = false;

        }

        /// <summary>
        /// Converts the ProgID to a CLSID with CLSIDFromProgIDEx and, if that throws, tries
        /// CLSIDFromProgID. It then asks for the running object. If no instance is running, or both
        /// conversions fail, the exception reaches the caller.
        /// </summary>
        public static object GetActiveObject(string progID)
        {
            object ret = null;
            Guid clsid;
            try
            {
                //if the ProgID is a VersionIndependent it should always be converted to a clsid
                CLSIDFromProgIDEx(progID, out clsid);
            }
            catch (System.Exception)
            {
                CLSIDFromProgID(progID, out clsid);
            }

            GetActiveObject(ref clsid, IntPtr.Zero, out ret);

            return ret;
        }


        /// <summary>
        /// Runs one outer-connection round: it starts the polyline command and then reopens the
        /// Cloverleaf dialog on tab 2.
        /// </summary>
        public void ocform()
        {
            if (Inputs.IsOuterCnnClick)
            {

                LineDraw();

                Inputs.SelectedTab = 2;
                using (CreateCloverleefInterchange cf = new CreateCloverleefInterchange())
                {
                    cf.ShowDialog();
                }
            }
            
        }

        /// <summary>
        /// A KeyPress handler that admits digits, control keys such as Backspace, and one decimal
        /// point. For example, with "12.5" already in the box, a second '.' is rejected, while
        /// typing '3' gives "12.53".
        /// </summary>
        public static void AllowOnlyNumDeci(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }

            // only allow one decimal point
            if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
            {
                e.Handled = true;
            }
        }
        public void LoopAlignment()
        {
            
        }
        /// <summary>
        /// Needs ed and db from a command run and Inputs.mrper and Inputs.crper from its
        /// selections, since the alignments are reopened from those ids.
        /// </summary>
        public void LoopQuadrant()
        {
            PromptPointOptions Ppor = new PromptPointOptions("Select quadrant for Loop");
            Ptper = ed.GetPoint(Ppor);
            if (Ptper.Status != PromptStatus.OK)
                return;
            Point3d pts = Ptper.Value;

            // Both values are overwritten by StationOffset through ref, so their starting values
            // do not reach the results.
            double dspOutgoingStn = 0;
            double dspOutgoingOffset = 10;
            // The alignments the command opened closed with its transaction, so they are opened
            // again by their ids.
            using Transaction tr = db.TransactionManager.StartTransaction();
            Inputs.firstAlign = tr.GetObject(Inputs.mrper.ObjectId, OpenMode.ForRead) as Alignment;
            Inputs.SecdAlign = tr.GetObject(Inputs.crper.ObjectId, OpenMode.ForRead) as Alignment;

            // The shared station variable is copied into the parameters after each StationOffset
            // call, because the second call overwrites it; the point gets one station on the main
            // alignment and one on the connected alignment.
            Inputs.firstAlign.StationOffset(pts.X, pts.Y, ref dspOutgoingStn, ref dspOutgoingOffset);
            Inputs.connectedAlignmentParams.IncomingParentAlignmentStation = dspOutgoingStn;
            Inputs.SecdAlign.StationOffset(pts.X, pts.Y, ref dspOutgoingStn, ref dspOutgoingOffset);
            Inputs.connectedAlignmentParams.OutgoingParentAlignmentStation = dspOutgoingStn;
        }
        public static void DiagonalAlignment()
        {
            
        }
        public static void SemiDirectAlignment()
        {
           
        }
    }
}
