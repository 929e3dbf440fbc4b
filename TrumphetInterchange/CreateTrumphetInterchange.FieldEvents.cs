/*
 * Drives the interchange form's input handling. Picking a diagonal curve group type shows, hides,
 * enables or disables the arc and spiral parameter panels and the diagonal radius box, and sets
 * the IsArc flag on Inputs. Every numeric text box sends its keystrokes to one shared filter in
 * TrumphetDesign. The panel logic compares the combo box text with the type names held on Inputs,
 * so those strings must match the list items exactly, since string == is ordinal and
 * case-sensitive. Several keystroke handlers have a _1 twin that calls the same filter. Dispose
 * releases the designer's component container before the base form cleans up.
 */
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using System;
using System.Windows.Forms;

namespace TrumphetInterchange
{
    public partial class CreateTrumphetInterchange : Form
    {

        /// <summary>
        /// Reads only the current combo text, so the layout depends on that text and not on which
        /// type was chosen before. Each branch sets the visibility of both panels, the radius box's
        /// Enabled state and IsArc. The CCC branch leaves groupBoxSPD.Enabled as it was. For
        /// example, choosing Arc and then CCC leaves the hidden spiral panel disabled until a
        /// spiral type sets it back to true.
        /// </summary>
        private void DiagonalCurveGroupType_SelectedIndexChanged(object sender, EventArgs e)

        {
            // Arc keeps the spiral panel visible but greyed out, so its values stay readable and
            // can't be edited, while the single diagonal radius box stays editable.
            if (DiagonalCurveGroupType.Text == Inputs.Arc)
            {
                CurveRadiusDiagonal.Enabled = true;
                Inputs.IsArc = false;
                groupBoxSPD.Visible = true;
                groupBoxArc.Visible = false;
                groupBoxSPD.Enabled = false;
            }
            else if (DiagonalCurveGroupType.Text == Inputs.CCC)

            {
                // CCC is the only branch that shows the arc panel and hides the spiral panel. It
                // is also the only one that disables the diagonal radius box and sets IsArc to
                // true.
                Inputs.IsArc = true;
                groupBoxArc.Visible = true;
                groupBoxArc.Enabled = true;
                groupBoxSPD.Visible = false;
                CurveRadiusDiagonal.Enabled = false;
            }
            else if (DiagonalCurveGroupType.Text == Inputs.SCSS)
            {
                // SCSS and SSCS need spirals, so they enable the spiral panel that an earlier Arc
                // choice disabled.
                groupBoxArc.Visible = false;
                groupBoxSPD.Visible = true;
                groupBoxSPD.Enabled = true;
                CurveRadiusDiagonal.Enabled = true;
                Inputs.IsArc = false;
            }
            else if (DiagonalCurveGroupType.Text == Inputs.SSCS)
            {
                // SSCS applies exactly the same settings as SCSS and SCS, so the three spiral
                // types look the same on the form.
                groupBoxArc.Visible = false;
                groupBoxSPD.Visible = true;
                groupBoxSPD.Enabled = true;
                CurveRadiusDiagonal.Enabled = true;
                Inputs.IsArc = false;
            }
            else if (DiagonalCurveGroupType.Text == Inputs.SCS)
            {
                groupBoxArc.Visible = false;
                groupBoxSPD.Visible = true;
                groupBoxSPD.Enabled = true;
                CurveRadiusDiagonal.Enabled = true;
                Inputs.IsArc = false;
            }
            else
            {
                // Any text that matches none of the listed types, including empty text before a
                // selection, gets the same editable spiral layout as SCS.
                CurveRadiusDiagonal.Enabled = true;
                Inputs.IsArc = false;
                groupBoxSPD.Visible = true;
                groupBoxArc.Visible = false;
                groupBoxSPD.Enabled = true;
            }
        }

        private void CurveGroupTypeLoop_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CurveGroupTypeLoop.Text == Inputs.SCSS)
            {
            }
            else if (CurveGroupTypeLoop.Text == Inputs.SSCS)
            {
            }
            else if (CurveGroupTypeLoop.Text == Inputs.SCS)
            {
            }

        }

        /// <summary>
        /// Hands the sending text box and the keystroke to the shared filter. The filter can reject
        /// the character by setting e.Handled, which WinForms then keeps out of the box. Every
        /// KeyPress handler below does the same, so changing the allowed characters means changing
        /// the filter once, not each handler.
        /// </summary>
        private void LoopCurveRadius_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void OffsetOut_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void OffsetIn_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void ConnOverlapInLoop_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void ConnOverlapOutLoop_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralInLoop_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralOutLoop_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        /// <summary>
        /// The diagonal fields use the same filter as the loop fields, so loop and diagonal inputs
        /// accept the same characters.
        /// </summary>
        private void CurveRadiusDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void OffsetInDiiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void OffsetOutDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void ConnOverlapInDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void ConnOverlapOutDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralInDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralOutDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void NoOfCurves_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void Radius1_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void Radius2_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void Radius3_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        /// <summary>
        /// The RSI and RSO boxes for both diagonal and loop go through the same filter as the
        /// radii.
        /// </summary>
        private void DiagonalRSI_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void DiagonalRSO_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void LoopRSI_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void LoopRSO_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void designSpeedLoop_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void designSpeedDiagonal_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        /// <summary>
        /// The _1 handlers call the same filter as their namesakes above, so a box behaves the same
        /// whichever of the two the designer has wired to its KeyPress event.
        /// </summary>
        private void LoopCurveRadius_KeyPress_1(object sender, KeyPressEventArgs e)

        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);

        }

        private void ConnOverlapOutLoop_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void ConnOverlapInLoop_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void OffsetIn_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void OffsetOut_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralInLoop_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralOutLoop_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        /// <summary>
        /// The AIR, AIL, MAR, AOR and AOL boxes share the filter too, so they accept whatever
        /// characters the radius fields accept.
        /// </summary>
        private void AIR_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void AIL_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void MAR_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void AOR_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void AOL_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralInDiagonal_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SpiralOutDiagonal_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        /// <summary>
        /// The slope boxes use the same filter, so whatever it allows for radii and offsets it also
        /// allows here.
        /// </summary>
        private void DmrSlope_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void DcrSlope_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void LmrSlope_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void LcrSlope_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        /// <summary>
        /// The MRSSemi and SRSSemi boxes follow the same pattern as every other numeric field on
        /// the form.
        /// </summary>
        private void MRSSemi_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void SRSSemi_KeyPress(object sender, KeyPressEventArgs e)
        {
            TrumphetDesign.AllowOnlyNumDeci(sender, e);
        }

        private void designSpeedLoop_TextChanged(object sender, EventArgs e)
        {

        }

        private void groupBoxSemiGen_Enter(object sender, EventArgs e)
        {

        }

        private void groupBoxSemiPara_Enter(object sender, EventArgs e)
        {

        }

        private void groupBoxPVSEMI_Enter(object sender, EventArgs e)
        {

        }

        private void TabPages_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void Radius2_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Follows the WinForms dispose pattern. disposing is true only on an explicit Dispose or
        /// Close, and only then are the managed components released. A finalizer call (disposing
        /// false) skips them and goes straight to the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer added no container-owned components, so the
            // check prevents a NullReferenceException on forms without them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs after the components are released, so the form's window handle and child
            // controls are torn down last.
            base.Dispose(disposing);
        }


    }

}
