/*
 * Dialog that lists the names of the networks it receives and lets the user check which ones to
 * export. Load fills the checked list with one network name per entry, in list order. OK rebuilds
 * SelectedPNW from the checked names and closes the dialog only when that list exists. Cancel sets
 * the result to Cancel and closes. The public DialogResult field starts as Cancel and becomes OK
 * only after a valid selection.
 */
using C3D_PipeReport.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace C3D_PipeReport.UI
{
    public partial class frmSelectPipeNws : Form
    {
        /// <summary>
        /// Source list supplied by the constructor; the checked names are matched back against it.
        /// </summary>
        private List<PipeTrenchDetails> PipeTrenchDetails;

        public List<PipeTrenchDetails>  SelectedPNW { get; set; }

        public DialogResult DialogResult = DialogResult.Cancel;

        public frmSelectPipeNws(List<PipeTrenchDetails> pipeTrenchDetails)
        {
            InitializeComponent();
            this.PipeTrenchDetails = pipeTrenchDetails;
            this.Icon = Properties.Resources.India;
        }

        private void frmSelectPipeNws_Load(object sender, EventArgs e)
        {
            try
            {
                chListBx.Items.Clear();
                // If the list is null, the loop throws, the exception is caught, and the box
                // simply stays empty.
                foreach (var item in PipeTrenchDetails)
                {
                    chListBx.Items.Add(item.PipeNetworkName);
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // When nothing is checked, IsValid shows a message and the dialog stays open.
                if (IsValid())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private bool IsValid()
        {
            try
            {
                if (chListBx.CheckedItems.Count > 0)
                {
                    var selNW = chListBx.SelectedItems;
                    string s = selNW.ToString();

                    SelectedPNW = new List<PipeTrenchDetails>();
                    foreach (var pnName in chListBx.CheckedItems)
                    {
                        // Items are matched by name. If several networks share a name, each
                        // checked copy adds the first one found.
                        var matches = PipeTrenchDetails.Where(n => n.PipeNetworkName == pnName.ToString()).ToList();
                       
                        if (matches != null)
                        {
                            if(matches.Count>0)
                            SelectedPNW.Add( matches[0] );
                        }
                    }
                   
                }
                else
                {

                    MessageBox.Show("Please select at least one item", "Export Pipe Networks", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {

            }
            // On a first click with nothing checked, SelectedPNW is still null, so this returns
            // false.
            if(SelectedPNW!=null)
            return true;

            return false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog without changing SelectedPNW.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
