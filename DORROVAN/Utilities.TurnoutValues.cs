/*
 * Reads a rail turnout the user picks in Civil 3D and writes its model, side, main alignment, exit
 * curve type, diverging radius, and the stations and plan coordinates of up to five critical
 * points into a copy of an Excel report template, then offers to save that copy. The command runs
 * in a fixed order: it prompts for the turnout, starts a hidden Excel through COM and opens the
 * template, reads the turnout inside a read-only transaction while filling worksheet cells, and
 * then shows a save dialog. The workbook has to be open before the transaction starts, because the
 * cells are written while the turnout is being read. Each exit path closes the workbook and quits
 * Excel, except when a COM error occurs during saving. Stations are written twice: once as a "+"
 * separated station string and once as a shortened form built by cutting the formatted number.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System.Windows.Forms;
using System.Collections.Generic;

using Excel = Microsoft.Office.Interop.Excel;

namespace DORROVAN
{
    public partial class Utilities : IExtensionApplication
    {
        


        /// <summary>
        /// Registers the method as the AutoCAD command TurnoutValues, so it runs on the active
        /// drawing when the user types that name.
        /// </summary>
        [CommandMethod("TurnoutValues")]
        public void TurnoutValues()
        {
          
            CivilDocument civilDoc = CivilApplication.ActiveDocument;
            // Both the editor and the database come from the document that is active when the
            // command starts, so the prompt and the transaction act on the same drawing.
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Database acCurDb = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

            PromptEntityOptions peo_pad = new PromptEntityOptions("\n Select Turnout ");
            peo_pad.SetRejectMessage("\n is not Turnout");
            // The second argument asks for an exact class match, so only Turnout entities can be
            // picked; other entities get the reject message and the prompt repeats.
            peo_pad.AddAllowedClass(typeof(Turnout), true);
            PromptEntityResult id_pr = ed.GetEntity(peo_pad);
            // The id is read before the status check; it is only used later, inside the OK branch.
            ObjectId id = id_pr.ObjectId;

            // These defaults are what reach the sheet for any critical point the turnout does not
            // report: empty strings for the station columns and 0 for the coordinates.
            double dblstartstation = 0;

            string dblJunctionpointStation = string.Empty;
            string dblPointRpecursorApproachStation = string.Empty;
            string dblCounterMarkedStation = string.Empty;

            string dbl_JTmainstation = string.Empty;
            string dbl_JTdivertestation = string.Empty;
            string dblTurnoutside = string.Empty;
            Object ExitCurveType = null;

            double dbldivergingradius = 0;
            string strJunctionpoint = string.Empty;
            string strPointRecursorApproach = string.Empty;
            string strcountersmarked = string.Empty;
            string strjtmain = string.Empty;
            string strjtdivert = string.Empty;
            double dblJPSPx = 0;
            double dblJPSPY = 0;
            double dblJPSPz = 0;
            double dblPRASPx = 0;
            double dblPRASPy = 0;
            double dblPRASPz = 0;

            double dblCMSPx = 0;
            double dblCMSPy = 0;
            double dblCMSPz = 0;
            double dblJTmainSPx = 0;
            double dblJTmainSPy = 0;
            double dblJTmainSPz = 0;

            double dblJTdivertSPx = 0;
            double dblJTdivertSPy = 0;
            double dblJTdivertSPz = 0;

            // Cancelling or escaping the prompt skips everything, so Excel is never started and no
            // message is shown.
            if (id_pr.Status == PromptStatus.OK)
            {
                try
                {

                    // Creates the COM class registered under this CLSID and casts it to the Excel
                    // interop Application, which starts an Excel process.
                    Excel.Application xlApp = (Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                    // Excel runs hidden, so the user never sees the template being filled. This is
                    // why every failure path below closes the workbook and calls Quit explicitly.
                    xlApp.Visible = false;


                    Excel.Workbook wb = null;
                    Excel.Worksheet ws = null;

                    try
                    {
                        // The template path is fixed. If the open fails, a message is shown, Excel
                        // quits and the command ends.
                        wb = xlApp.Workbooks.Open(@"C:\ProgramData\Autodesk\C3D 2024\enu\Data\Reports\Rail Turnout Report Template.xlsx");
                    }

                    catch (COMException Cex)
                    {
                        System.Windows.Forms.MessageBox.Show(Cex.Message);
                        xlApp.Quit();
                        return;
                    }




                    try
                    {
                    // The tab name, including its trailing space, must match the template exactly.
                    // A lookup failure throws into the catch below, which closes the workbook
                    // unsaved.
                    ws = (Excel.Worksheet)wb.Worksheets["Turnout Report "];

                    // The transaction only opens objects for reading, and it is disposed when the
                    // block ends whether or not Commit is reached.
                    using (Autodesk.AutoCAD.DatabaseServices.Transaction trx = acCurDb.TransactionManager.StartTransaction())
                    {
                        // p is written to cell F1 as the report's sequence value and is still 1
                        // when it is written.
                        int p = 1;
                       
                        Turnout turnout = trx.GetObject(id, OpenMode.ForRead) as Turnout;

                        string name = turnout.TurnoutModelName;

                        // For a model name such as "A-B-C", words[1] is "B". A name without '-'
                        // has no second element and throws IndexOutOfRangeException, which the
                        // general catch handles by closing Excel and rethrowing.
                        string[] words = name.Split('-');
                        string TO_m = words[1];
                        string side = turnout.TurnoutSide.ToString();



                        ObjectId mainAlignmentId = turnout.MainAlignmentId;

                        // The as cast gives null if the id is not an Alignment, and the Name
                        // access would then throw inside the guarded block.
                        Alignment mainALign = trx.GetObject(mainAlignmentId, OpenMode.ForRead) as Alignment;
                        string mainAlignmentName = mainALign.Name;



                        // Only the parameter named exactly "exit_curve_type" is kept. If the name
                        // appeared more than once, the last value read would win.
                        string[] custominfo = turnout.GetCustomParameters();

                        foreach (string info in custominfo)
                        {
                            if (info == "exit_curve_type")
                            {
                                ExitCurveType = turnout.GetCustomParameterValue(info);
                            }



                        }

                        // The diverted alignment is read under the "default" key, the same key
                        // used for the critical points below.
                        ObjectId divertedAlignmentId = turnout.GetDivertedAlignmentId("default");
                        Alignment diverstartalign = trx.GetObject(divertedAlignmentId, OpenMode.ForRead) as Alignment;
                        AlignmentEntityCollection divertedEntities = diverstartalign.Entities;

                        // Only arcs set the radius, so the last arc in entity order supplies the
                        // value. An alignment without arcs leaves it at 0.
                        foreach (AlignmentEntity entity in divertedEntities)
                        {
                            if (entity.EntityType == AlignmentEntityType.Arc)
                            {
                                AlignmentArc arc = (AlignmentArc)entity;

                                dbldivergingradius = arc.Radius;
                            }

                        }


                        



                        // Neither station is written to the sheet.
                        dblstartstation = diverstartalign.StartingStation;
                        double dblreferencestation = diverstartalign.ReferencePointStation;
                        // Each known point name fills its own set of locals. Names other than the
                        // five tested here are ignored, apart from triggering the sheet rewrite at
                        // the end of the loop body.
                        IList<string> criticalPoints = turnout.GetCriticalPoints("default");
                        foreach (string point in criticalPoints)
                        {
                            if (point == "JP")
                            {

                                // The station is rounded to three decimals and formatted with at
                                // least four integer digits, so the decimal point is always
                                // preceded by at least four characters before the "+" insert.
                                string dblJP = (Math.Round(turnout.GetCriticalPointStation("default", "JP"), 3)).ToString("0000.000");
                                // Worked example: a station of 1234.567 formats as "1234.567" with
                                // the point at index 4, so "+" goes in at index 1, giving
                                // "1+234.567". The source string holds only one point, so the
                                // insert runs once. Zeros pad a lower station: 12.345 gives
                                // "0+012.345".
                                for (int z = 0; z < dblJP.Length; z++)
                                {
                                    if (dblJP[z] == '.')
                                    {
                                        dblJunctionpointStation = dblJP.Insert(z - 3, "+");
                                    }
                                }
                                strJunctionpoint = string.Empty;
                                strJunctionpoint = dblJunctionpointStation.ToString();
                                // Cuts the "+" string to two characters before the point. For
                                // "1+234.567" the point is at index 5, so Substring(3) gives
                                // "34.567". The loop then continues on the shorter string and
                                // finds no second point.
                                for (int i = 0; i < strJunctionpoint.Length; i++)
                                {
                                    if (strJunctionpoint[i] == '.')
                                    {
                                        strJunctionpoint = strJunctionpoint.Substring(i - 2);
                                    }
                                }


                                // The location is two-dimensional, so only X and Y are stored and
                                // the Z locals keep their initial 0.
                                Point2d JunctionPoint = turnout.GetCriticalPointLocation("default", "JP");
                                dblJPSPx = JunctionPoint.X;
                                dblJPSPY = JunctionPoint.Y;

                            }
                            else if (point == "PRA")
                            {
                                // Formats the PRA station the same way as JP, giving, for example,
                                // "1234.567" and then "1+234.567".
                                string dblPRA = (Math.Round(turnout.GetCriticalPointStation("default", "PRA"), 3)).ToString("0000.000");
                                for (int z = 0; z < dblPRA.Length; z++)
                                {
                                    if (dblPRA[z] == '.')
                                    {
                                        dblPointRpecursorApproachStation = dblPRA.Insert(z - 3, "+");
                                    }
                                }
                                strPointRecursorApproach = string.Empty;
                                // Unlike the JP branch, this cut starts from the unsigned string.
                                // For "1234.567" the point is at index 4, so Substring(2) gives
                                // "34.567", the same result JP produces.
                                strPointRecursorApproach = dblPRA.ToString();
                                for (int i = 0; i < strPointRecursorApproach.Length; i++)
                                {
                                    if (strPointRecursorApproach[i] == '.')
                                    {
                                        strPointRecursorApproach = strPointRecursorApproach.Substring(i - 2);
                                    }
                                }

                                Point2d PointRecursorApproachPoint = turnout.GetCriticalPointLocation("default", "PRA");
                                dblPRASPx = PointRecursorApproachPoint.X;
                                dblPRASPy = PointRecursorApproachPoint.Y;

                            }
                            else if (point == "CM")
                            {
                                // The CM branch repeats the PRA steps: a "+" station string and a
                                // cut copy taken from the plain formatted number.
                                string dblCM = (Math.Round(turnout.GetCriticalPointStation("default", "CM"), 3)).ToString("0000.000");
                                for (int z = 0; z < dblCM.Length; z++)
                                {
                                    if (dblCM[z] == '.')
                                    {
                                        dblCounterMarkedStation = dblCM.Insert(z - 3, "+");
                                    }
                                }
                                strcountersmarked = string.Empty;
                                strcountersmarked = dblCM.ToString();
                                for (int i = 0; i < strcountersmarked.Length; i++)
                                {
                                    if (strcountersmarked[i] == '.')
                                    {
                                        strcountersmarked = strcountersmarked.Substring(i - 2);
                                    }
                                }

                                Point2d CounterMarkedPoint = turnout.GetCriticalPointLocation("default", "CM");
                                dblCMSPx = CounterMarkedPoint.X;
                                dblCMSPy = CounterMarkedPoint.Y;

                            }
                            else if (point == "JT_Main")
                            {
                                // The main-track joint branch follows the same steps. A station of
                                // 12.345 gives "0+012.345" and "12.345".
                                string dblJTmain = (Math.Round(turnout.GetCriticalPointStation("default", "JT_Main"), 3)).ToString("0000.000");
                                for (int z = 0; z < dblJTmain.Length; z++)
                                {
                                    if (dblJTmain[z] == '.')
                                    {
                                        dbl_JTmainstation = dblJTmain.Insert(z - 3, "+");
                                    }
                                }
                                strjtmain = string.Empty;
                                strjtmain = dblJTmain.ToString();
                                for (int i = 0; i < strjtmain.Length; i++)
                                {
                                    if (strjtmain[i] == '.')
                                    {
                                        strjtmain = strjtmain.Substring(i - 2);
                                    }
                                }


                                Point2d _JTmain = turnout.GetCriticalPointLocation("default", "JT_Main");
                                dblJTmainSPx = _JTmain.X;
                                dblJTmainSPy = _JTmain.Y;
                            }
                            else if (point == "JT_Diverted")
                            {
                                // The diverted-track joint branch follows the same steps, with its
                                // station measured as returned for the "default" diverted key.
                                string dblJTdivert = (Math.Round(turnout.GetCriticalPointStation("default", "JT_Diverted"), 3)).ToString("0000.000");
                                for (int z = 0; z < dblJTdivert.Length; z++)
                                {
                                    if (dblJTdivert[z] == '.')
                                    {
                                        dbl_JTdivertestation = dblJTdivert.Insert(z - 3, "+");
                                    }
                                }
                                strjtdivert = string.Empty;
                                strjtdivert = dblJTdivert.ToString();
                                for (int i = 0; i < strjtdivert.Length; i++)
                                {
                                    if (strjtdivert[i] == '.')
                                    {
                                        strjtdivert = strjtdivert.Substring(i - 2);
                                    }
                                }


                                Point2d _JTdivert = turnout.GetCriticalPointLocation("default", "JT_Diverted");
                                dblJTdivertSPx = _JTdivert.X;
                                dblJTdivertSPy = _JTdivert.Y;
                            }


                            // The side is read again on each pass and written to B4 as its enum
                            // name.
                            dblTurnoutside = turnout.TurnoutSide.ToString();

                            // These writes sit inside the foreach, so the header and all five rows
                            // are rewritten after every critical point. Rows for points not yet
                            // reached show their defaults until a later pass fills them. If the
                            // turnout reports no critical points, nothing is written and the
                            // untouched template is what the dialog saves.
                            ws.Cells[1, 6].Value = p;
                            ws.Cells[2, 2].Value = TO_m.ToString();
                            ws.Cells[3, 2].Value = name.ToString();
                            ws.Cells[4, 2].Value = dblTurnoutside.ToString();


                            // G2 to G4 hold the main alignment name, the exit curve type and the
                            // diverging radius rounded to three decimals.
                            ws.Cells[2, 7].Value = mainAlignmentName.ToString();
                            // The cell stays empty when the turnout has no "exit_curve_type" custom
                            // parameter, because ExitCurveType starts as null.
                            ws.Cells[3, 7].Value = ExitCurveType?.ToString();
                            ws.Cells[4, 7].Value = Math.Round(dbldivergingradius, 3);
                            // Only the radius cell is set to left alignment; the template's
                            // formatting is kept for all other cells.
                            ws.Cells[4, 7].HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                            // Rows 10 to 14 hold CM, JP, PRA, the main joint and the diverted
                            // joint, in that order. Columns C to G hold the "+" station, the cut
                            // station, X, Y and Z.
                            ws.Cells[10, 3].Value = dblCounterMarkedStation;

                            ws.Cells[10, 4].Value = strcountersmarked;
                            ws.Cells[10, 5].Value = Math.Round(dblCMSPx, 3);
                            ws.Cells[10, 6].Value = Math.Round(dblCMSPy, 3);
                            // Z comes from a local that is never assigned, so this column receives
                            // 0 for every point.
                            ws.Cells[10, 7].Value = dblCMSPz;

                            ws.Cells[11, 3].Value = dblJunctionpointStation;
                            ws.Cells[11, 4].Value = strJunctionpoint;
                            ws.Cells[11, 5].Value = Math.Round(dblJPSPx, 3);
                            ws.Cells[11, 6].Value = Math.Round(dblJPSPY, 3);
                            ws.Cells[11, 7].Value = dblJPSPz;

                            ws.Cells[12, 3].Value = dblPointRpecursorApproachStation;
                            ws.Cells[12, 4].Value = strPointRecursorApproach;
                            ws.Cells[12, 5].Value = Math.Round(dblPRASPx, 3);
                            ws.Cells[12, 6].Value = Math.Round(dblPRASPy, 3);

                            ws.Cells[12, 7].Value = dblPRASPz;

                            ws.Cells[13, 3].Value = dbl_JTmainstation;
                            ws.Cells[13, 4].Value = strjtmain;
                            ws.Cells[13, 5].Value = Math.Round(dblJTmainSPx, 3);
                            ws.Cells[13, 6].Value = Math.Round(dblJTmainSPy, 3);
                            ws.Cells[13, 7].Value = dblJTmainSPz;

                            ws.Cells[14, 3].Value = dbl_JTdivertestation;
                            ws.Cells[14, 4].Value = strjtdivert;
                            ws.Cells[14, 5].Value = Math.Round(dblJTdivertSPx, 3);
                            ws.Cells[14, 6].Value = Math.Round(dblJTdivertSPy, 3);
                            ws.Cells[14, 7].Value = dblJTdivertSPz;


                        }

                        // p is incremented after the loop but not read again in this method.
                        p++;
                        // Commit ends the read-only transaction; no drawing object is changed by
                        // the command.
                        trx.Commit();
                    }
                    }
                    catch
                    {
                        // Any failure before the save closes the workbook unsaved and quits the
                        // hidden Excel.
                        wb.Close(false);
                        xlApp.Quit();
                        // The rethrow sends a CivilException to the outer handler, which shows its
                        // message. Any other exception type leaves the command after Excel has
                        // been quit.
                        throw;
                    }
                    try
                    {
                        // If the dialog is cancelled, nothing is saved and the workbook is closed
                        // unsaved before Excel quits.
                        SaveFileDialog savefiledialog = new SaveFileDialog();
                        // The dialog suggests "Rail Turnout Report" with an .xlsx extension and
                        // filters the list to Excel files.
                        savefiledialog.FileName = "Rail Turnout Report";
                        savefiledialog.DefaultExt = "xlsx";
                        savefiledialog.Filter = "Excel files(*.xlsx)|*.xlsx";

                        string saveFileName = string.Empty;
                        DialogResult result = savefiledialog.ShowDialog();

                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            saveFileName = savefiledialog.FileName;

                            // Every optional SaveAs argument is passed as Missing, so Excel
                            // applies its defaults and saves the filled copy under the chosen
                            // path, leaving the template file unchanged.
                            ws.SaveAs(saveFileName, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);


                            // Passing true closes the workbook and keeps the changes just written
                            // by SaveAs.
                            wb.Close(true, System.Reflection.Missing.Value, System.Reflection.Missing.Value);


                        }
                        else
                        {
                            // The workbook is closed without saving, so the template on disk is
                            // left as it was.
                            wb.Close(false);
                        }

       


                        // Quit runs only when saving or discarding completes without a COM error.
                        xlApp.Quit();
                    }
                    catch (COMException Cex)
                    {
                        // A COM failure during the dialog, SaveAs or Close is shown to the user.
                        System.Windows.Forms.MessageBox.Show(Cex.Message);
                    }
                }


                catch (CivilException cex)
                {
                    // Civil API errors raised while reading the turnout reach this handler after
                    // the inner catch has closed Excel, and their message is shown in a message
                    // box.
                    MessageBox.Show(cex.Message);
                }

            }
        }
    }
}
