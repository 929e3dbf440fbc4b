/*
 * Asks the user to pick an alignment, then writes a row to an Excel worksheet for each turnout on
 * it that has critical points, giving the stations of those points and the turnout's side. The
 * sheet is opened and cleared, and headers go on row 3. The turnouts are read inside one
 * transaction, which is committed before the sheet is formatted, saved and Excel quits. Excel
 * starts only when the pick succeeds, and a failure after that closes the workbook and quits Excel
 * before the error is passed on.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CivSurf = Autodesk.Civil.DatabaseServices.Surface;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices.Core;


namespace DORROVAN
{
    public partial class Utilities : IExtensionApplication
    {
        [CommandMethod("RailTurnoutValues")]
        public void RailTurnoutValues()
        {
            //get active civil document for civil object access
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            //get editor .
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            //get current database
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //get alignment object

            PromptEntityOptions peopt = new PromptEntityOptions("\n Select Alignment ");

            // The reject message must be set before AddAllowedClass, which otherwise throws.
            peopt.SetRejectMessage("\n is not Alignment");

            // With exactMatch true, only Alignment itself is accepted and derived classes are
            // rejected.
            peopt.AddAllowedClass(typeof(Alignment), true);

            //get the selected alignment object
            PromptEntityResult perAlign = ed.GetEntity(peopt);
            ObjectIdCollection TurnOutIds = null;
            // This is read before the status check, so it is null when the prompt is cancelled,
            // but it is only used inside the OK branch.
            ObjectId alnObjId = perAlign.ObjectId;
            double StartChainage = 0d;
            double JP_sta = 0d;
            double Cm_Sta = 0d;
            double HeelofFrog = 0d;
            double HeeloffrogDiv = 0d;
            double PRA_sta = 0d;

            TurnoutSideType Side = default(TurnoutSideType);


            // When the user cancels or the pick fails, nothing else happens, and Excel is not even
            // started.
            if (perAlign.Status == PromptStatus.OK)
            {

                Microsoft.Office.Interop.Excel.Application Excel = new Microsoft.Office.Interop.Excel.Application();

                // Excel runs hidden and is closed by Quit at the end of this block, or in the
                // catch below when anything fails.
                Excel.Visible = false;

                Microsoft.Office.Interop.Excel.Workbook WB = null;
                Microsoft.Office.Interop.Excel.Worksheet WS;
                try
                {
                // The report is written into this fixed workbook, and it is overwritten on every
                // run: the rows of an earlier run are cleared first.
                WB = Excel.Workbooks.Open("D:\\Civil 3d SOLTENIX\\Backup code\\TurnOutVal.xlsx");
                WS = WB.Worksheets[1];
                WS.Cells.ClearContents();
                // This is the style shared by the sheet's cells; it is kept so that the centring
                // set after the data is written reaches every cell using it.
                Microsoft.Office.Interop.Excel.Style heading = WS.Cells.Style;
                WS.Cells[1, 1].Value = "Rail Turnout Report";
                WS.Cells[3, 1].Value = "Turnout No";
                WS.Cells[3, 1].Font.Bold = true;
                WS.Cells[3, 2].Value = "Start of Turnout Chainage";
                WS.Cells[3, 3].Value = "Stock Rail Joint";
                WS.Cells[3, 4].Value = "Point of Switch";
                WS.Cells[3, 5].Value = "Point of Intersection";
                WS.Cells[3, 6].Value = "Heel of Frog on Main";
                WS.Cells[3, 7].Value = "Heel of Frog on Diverted";
                WS.Cells[3, 8].Value = "Side";


                using (Transaction tr = db.TransactionManager.StartTransaction())
                {

                    Alignment alnRef = tr.GetObject(alnObjId, OpenMode.ForWrite) as Alignment;
                    // The order of this collection sets the turnout numbering in column 1.
                    TurnOutIds = Turnout.GetAllTurnoutIdsOnAlignment(alnObjId);
                    // Row starts at 2 and grows by 2 before each turnout, so the first turnout
                    // lands on row 4 and the second on row 6, leaving a blank row under the header
                    // and between turnouts.
                    int row = 2;
                    int Count = 1;
                    foreach (ObjectId item in TurnOutIds)
                    {
                        row = row + 2;
                        // A critical point this turnout lacks shows 0, not the previous turnout's value.
                        StartChainage = JP_sta = Cm_Sta = HeelofFrog = HeeloffrogDiv = PRA_sta = 0d;
                        Turnout turnout = tr.GetObject(item, OpenMode.ForWrite) as Turnout;

                        String TurnoutModelName = turnout.TurnoutModelName;

                        string TurnoutSide = turnout.TurnoutSide.ToString();

                        ObjectId mainLine = turnout.MainAlignmentId;

                        var modelParamProp = turnout.GetCustomParameters();


                        ObjectId divLine = turnout.GetDivertedAlignmentId("default");
                        Alignment AlignmentRef = tr.GetObject(divLine, OpenMode.ForWrite) as Alignment;


                        double startsta = AlignmentRef.StartingStation;
                        // get all critical points from Turnout Modal
                        IList<string> criticalPoints = turnout.GetCriticalPoints("default");


                        // Stations come from the "default" layout, and only the five names matched
                        // below are read; any other point name leaves the values unchanged.
                        foreach (string point in criticalPoints)
                        {
                            if (point == "JP")
                            {
                                JP_sta = turnout.GetCriticalPointStation("default", "JP");
                                // StartChainage is the rounded JP station, so columns 2 and 3 show the
                                // same chainage.
                                StartChainage = Math.Round(JP_sta, 3);
                            }
                            else if (point == "PRA")
                            {

                                PRA_sta = turnout.GetCriticalPointStation("default", "PRA");



                            }


                            else if (point == "CM")
                            {
                                Cm_Sta = turnout.GetCriticalPointStation("default", "CM");


                            }


                            else if (point == "JT_Main")

                            {
                                // The location in jn_curv is not written to the sheet; only the
                                // station is.
                                HeelofFrog = turnout.GetCriticalPointStation("default", "JT_Main");
                                Point2d jn_curv = turnout.GetCriticalPointLocation("default", "JT_Main");

                            }

                            else if (point == "JT_Diverted")
                            {
                                HeeloffrogDiv = turnout.GetCriticalPointStation("default", "JT_Diverted");

                            }
                            Side = turnout.TurnoutSide;

                            // The row is rewritten after every critical point, so when the loop
                            // ends it holds every value found for this turnout. For example, with
                            // points JP then CM, the row first shows JP with zeros elsewhere, and
                            // then shows CM as well. A turnout with no critical points gets no
                            // row, but Count still advances.
                            WS.Cells[row, 1].Value = Count;
                            // StartChainage is already rounded, so rounding it again changes
                            // nothing.
                            WS.Cells[row, 2].Value = Math.Round(StartChainage, 3);
                            WS.Cells[row, 3].Value = Math.Round(JP_sta, 3);
                            WS.Cells[row, 4].Value = Math.Round(PRA_sta, 3);
                            WS.Cells[row, 5].Value = Math.Round(Cm_Sta, 3);
                            WS.Cells[row, 6].Value = Math.Round(HeelofFrog, 3);
                            WS.Cells[row, 7].Value = Math.Round(HeeloffrogDiv, 3);
                            WS.Cells[row, 8].Value = Side.ToString();


                        }
                        Count++;


                    }

                    // Committing ends the transaction normally; the turnouts and alignments were
                    // only read.
                    tr.Commit();

                }

                // This centres the text of all cells that use the sheet's shared style, the
                // headers and data included.
                heading.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                WS.Columns.AutoFit();
                // Passing true saves the report back into the opened workbook before Excel quits.
                WB.Close(true);
                Excel.Quit();
                }
                catch
                {
                    // The workbook is closed unsaved so that the hidden Excel can quit.
                    if (WB != null) WB.Close(false);
                    Excel.Quit();
                    // The bare throw passes the original exception on with its stack trace once
                    // Excel is closed.
                    throw;
                }
            }
        }
    }
}
