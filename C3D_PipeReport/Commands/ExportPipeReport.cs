/*
 * Builds an HTML pipe trench report from the pipe networks in the active Civil 3D drawing. Export
 * locks the document and opens one read transaction. It then wraps each network and its pipes in
 * PipeNetwork models and turns them into one PipeTrenchDetails per network, with one PipeDetails
 * per pipe. The user picks networks in frmSelectPipeNws, chooses a path through GetFileSaveName,
 * and CreateHTML writes the file, which is then opened. The fields carry state between these steps
 * within a call.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.Settings;
using C3D_PipeReport.Models;
using C3D_PipeReport.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace C3D_PipeReport.Commands
{
    public class ExportPipeReport
    {
        /// <summary>
        /// Reassigned for each network in Export, so after the loop it refers to the last network's
        /// details; the list passed to the dialog holds every instance.
        /// </summary>
        PipeTrenchDetails pipeNetTrench;
        /// <summary>
        /// Filled from GetFileSaveName during Export; an empty value stops the export before any
        /// file is written.
        /// </summary>
        string htmlFilePath = string.Empty;
        /// <summary>
        /// Created anew on each Export call once at least one network id exists, so networks from
        /// an earlier call are not carried over.
        /// </summary>
        List<PipeNetwork> pipeNetworks = null;
        public ExportPipeReport()
        {

        }
        /// <summary>
        /// Shows a save dialog and returns the chosen path, or an empty string if the user does not
        /// confirm; Export treats the empty string as a cancel.
        /// </summary>
        public string GetFileSaveName()
        {
            string strTitle = "Export File Location";
            string strInitDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string strFilter = "Export file (*.html)|*.html";
            // Parts are not zero-padded: for month 3, day 7, hour 9 and minute 5 the text after
            // the year is 3_7_9_5.
            string timestr = DateTime.Now.Year.ToString()+"_"+ DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString()+"_"+ DateTime.Now.TimeOfDay.Hours.ToString() + "_" + DateTime.Now.TimeOfDay.Minutes.ToString();
            string DefaultDocName = "Pipe Trench Report-" + timestr + ".html";

            string outFile = string.Empty;
            SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
            SaveFileDialog1.Title = strTitle;
            SaveFileDialog1.Filter = strFilter;
            SaveFileDialog1.FileName = DefaultDocName;

            // Only an OK result replaces the empty default, so closing or cancelling returns an
            // empty string.
            if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                outFile = SaveFileDialog1.FileName;
            }
            return outFile;
        }
        /// <summary>
        /// Any exception is caught and shown in a message box, and no report is opened.
        /// </summary>
        public void Export()
        {
            try
            {
                CivilDocument civilDocument = CivilApplication.ActiveDocument;
                string OriginalDWGName = string.Empty;
                SettingsPipeNetwork pipeNetworkSettings = civilDocument.Settings.GetSettings<SettingsPipeNetwork>();

                var NetworkIds = civilDocument.GetPipeNetworkIds();
                // A null id collection ends the export silently, while an empty one shows a
                // message first.
                if (NetworkIds == null)
                    return;
                if (NetworkIds.Count <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("No Pipe Network is found.", "Export Pipe Trench Details", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The drawing's original file name is passed both to every PipeTrenchDetails and
                // to the HTML writer.
                OriginalDWGName = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.OriginalFileName;
                pipeNetworks = new List<PipeNetwork>();
                // The document is locked and a single read transaction spans all networks and the
                // report, since the Network and Pipe objects are read only while it is open.
                using (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument())
                {
                    using (Transaction myT = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                    {
                        foreach (ObjectId networkId in NetworkIds)
                        {
                            // Only ids whose runtime class is the network class are opened; any
                            // other id is skipped.
                            if (networkId.ObjectClass.Name == "AeccDbNetwork")
                            {
                                Network network = myT.GetObject(networkId, OpenMode.ForRead) as Network;
                                PipeNetwork pipeNetwork = new PipeNetwork();
                                pipeNetwork.Name = network.Name;
                                // Holds the live Civil object, which is usable only while the
                                // transaction below stays open.
                                pipeNetwork.PipeNetworkCivil = network;

                                var pipeIds = network.GetPipeIds();
                                List<Pipe> pipesCivil = null;
                                // When GetPipeIds returns null, PipesCivil is left unassigned on
                                // this network.
                                if (pipeIds != null)
                                {
                                    pipesCivil = new List<Pipe>();
                                    foreach (ObjectId pipeId in pipeIds)
                                    {
                                        // Ids of other classes in the network are skipped, so only
                                        // Pipe objects reach the report.
                                        if (pipeId.ObjectClass.Name == "AeccDbPipe")
                                        {
                                            Pipe pipe = myT.GetObject(pipeId, OpenMode.ForRead) as Pipe;
                                            pipesCivil.Add(pipe);
                                        }
                                    }
                                    pipeNetwork.PipesCivil = pipesCivil;
                                }
                                pipeNetworks.Add(pipeNetwork);
                            }
                        }

                        // With no network objects collected, no dialog appears and the method ends
                        // quietly.
                        if (pipeNetworks.Count > 0)
                        {
                            List<PipeTrenchDetails> pipeNTrenches = new List<PipeTrenchDetails>();

                            foreach (var pnw in pipeNetworks)
                            {
                                pipeNetTrench = new PipeTrenchDetails(OriginalDWGName);
                                pipeNetTrench.PipeDetails = new List<PipeDetails>();
                                pipeNetTrench.PipeNetworkName = pnw.Name;
                                foreach (var pipe in pnw.PipesCivil)
                                {
                                    // Pipe data is read here while the transaction is still open.
                                    PipeDetails pipeDetails = new PipeDetails(pipe);
                                    pipeNetTrench.PipeDetails.Add(pipeDetails);
                                }
                                pipeNTrenches.Add(pipeNetTrench);
                            }

                            // The dialog receives every network; after OK, SelectedPNW holds the
                            // ones the user picked.
                            frmSelectPipeNws frmSelectPNW = new frmSelectPipeNws(pipeNTrenches);
                            frmSelectPNW.ShowDialog();
                            frmSelectPNW.Dispose();

                            // Any result other than OK ends the export without asking for a path.
                            if (frmSelectPNW.DialogResult == DialogResult.OK)
                            {
                                htmlFilePath = GetFileSaveName();

                                if (string.IsNullOrEmpty(htmlFilePath))
                                    return;
                                CreateHTML createHTML = new CreateHTML();
                                // Writes only the networks chosen in the dialog, together with the
                                // drawing name.
                                createHTML.CreateFileNEW(this.htmlFilePath, OriginalDWGName, frmSelectPNW.SelectedPNW);
                                try
                                {
                                    // The file is opened only if the writer actually created it;
                                    // any failure while opening it is caught here and does not
                                    // reach the outer message box.
                                    if (File.Exists(htmlFilePath))
                                    {
                                        System.Diagnostics.ProcessStartInfo myProcInfo = new System.Diagnostics.ProcessStartInfo("IExplore.exe");
                                        myProcInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                                        System.Threading.Thread.Sleep(200);
                                        myProcInfo.Arguments = htmlFilePath;
                                        // Passes the report path to the shell, which opens it with
                                        // the program registered for .html files.
                                        System.Diagnostics.Process.Start(htmlFilePath, "_blank");
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception's message is shown; no report is written or opened after this
                // point.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Export Pipe Trench Details", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
