/*
 * Adds a Civil 3D command that writes the ground offsets and elevations across the sample lines of
 * a chosen alignment into an Excel worksheet and lets the user save it. The command asks for a TIN
 * surface, an alignment and a positive interval. It then walks each sample line group and sample
 * line inside one transaction, giving each sample line a block of five labelled rows followed by
 * two blank ones. Where a sample line has section views, offsets and elevations are read from a
 * major offset label group created on each view; otherwise the surface is sampled directly at the
 * interval along both arms of the line from its centre. FormatNumber turns the station into
 * chainage text, the title over rows 1 and 2 is merged as wide as the widest row of values, and
 * the hidden Excel instance is closed in a finally block.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Excel = Microsoft.Office.Interop.Excel;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
using Section = Autodesk.Civil.DatabaseServices.Section;
using Surface = Autodesk.Civil.DatabaseServices.Surface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;



namespace SectionViewLabel_Table
{
    /// <summary>
    /// AutoCAD loads this class as the extension application of the assembly. The report command
    /// does all its work within one call, and workbook_count is the only field kept between calls.
    /// </summary>
    public class SectionLabelPlugin : IExtensionApplication
    {

        /// <summary>
        /// AutoCAD calls this when the assembly loads. It is empty because the command creates
        /// everything it uses on each run.
        /// </summary>
        public void Initialize()
        {
        }
        /// <summary>
        /// Starts at 1 and goes up by one each time GroundLevelReport reaches the save dialog,
        /// whether or not a file is then saved.
        /// </summary>
        public int workbook_count = 1;
        /// <summary>
        /// Used for the Station cell of each block, so a station value is written to the sheet as
        /// chainage text rather than as a number.
        /// </summary>
        public string FormatNumber(double number)
        {
            // The whole part is padded to four digits and a "+" goes in before its last three
            // digits. For example, 1234 gives "1+234", 5 gives "0+005", 12.5 gives "0+012.5" and
            // 123456 gives "123+456". The current culture is used and any decimals are kept, so
            // 1234.5 gives "1+234.5".
            var numberString = number.ToString("0000.###############");
            // The default place for the plus suits a whole part of exactly four digits, which the
            // zero padding gives for every value up to 9999.
            var withPlus = numberString.Insert(1, "+");
            // Above 9999 the whole part can have more than four digits, so the plus goes three
            // places before the decimal point. For 12345.6 the string is "12345.6", the truncated
            // whole part "12345" has length 5, and the plus lands at index 2, giving "12+345.6".
            // The insert works on numberString, so the string holds only one plus.
            if (number > 9999)
            {
                withPlus = numberString.Insert(Math.Truncate(number).ToString().Length - 3, "+");
            }

            return withPlus;
        }

        /// <summary>
        /// Registers the method as the AutoCAD command GroundLevelReport. Prompts, sheet filling
        /// and saving all happen inside this one call.
        /// </summary>
        [CommandMethod("GroundLevelReport")]
        public void GroundLevelReport()
        {
            CivilDocument civDoc = CivilApplication.ActiveDocument;
            // The editor and the database both come from the drawing that is active when the
            // command starts, so the prompts and the transaction work on the same drawing.
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            Database acCurDb = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

            // Create Excel App
            Excel.Application oXL = new Excel.ApplicationClass();
            // Excel stays hidden while the sheet is filled; it is never shown, and the finally
            // block quits it.
            oXL.Visible = false;

            // declare variables for workbook and worksheet
            Excel.Workbook oWB = null;
            Excel.Worksheet oSheet = null;

            // Missing.Value is passed for each optional COM argument that the Excel calls below
            // leave at its default.
            object misValue = System.Reflection.Missing.Value;

            // creat a workbook and worksheet
            oWB = oXL.Workbooks.Add(misValue);
            // The first worksheet of the new workbook receives the whole report. Excel's
            // Worksheets collection is indexed from 1.
            oSheet = (Excel.Worksheet)oWB.Worksheets.get_Item(1);
            Excel.Style style = oSheet.Cells.Style as Excel.Style;
            // Everything from the prompts on is inside try, so the workbook is closed and Excel is
            // quit even when the user cancels or a call throws.
            try
            {
            // _space holds the interval the user enters. _offset tracks the largest number of
            // value columns any sample line needs, and it sets the width of the title merge.
            double _space = 0;
            double _offset = 0;

            PromptEntityOptions opt = new PromptEntityOptions("Select Surface!");
            opt.SetRejectMessage("Selected entity is not an Surface!");
            // With exactMatch set to true, only a TIN surface can be picked. The pick status is
            // tested only after all three prompts, so cancelling this pick still leads to the
            // alignment prompt.
            opt.AddAllowedClass(typeof(TinSurface), true);
            PromptEntityResult res = ed.GetEntity(opt);
            ObjectId surface_id = res.ObjectId;

            PromptEntityOptions opt2 = new PromptEntityOptions("Select Alignment!");
            opt2.SetRejectMessage("Selected entity is not an alignment!");
            opt2.AddAllowedClass(typeof(Alignment), true);
            PromptEntityResult res2 = ed.GetEntity(opt2);
            ObjectId alignment_id = res2.ObjectId;

            // The interval must be positive and not zero. It is both the spacing of the section
            // labels and the step of the direct sampling loops, and a step of zero would never
            // move those loops forward.
            PromptDoubleOptions pLineOpt = new PromptDoubleOptions("Enter the Offset interval value: ");
            pLineOpt.AllowZero = false;
            pLineOpt.AllowNegative = false;
            PromptDoubleResult pLineRes = ed.GetDouble(pLineOpt);
            if (pLineRes.Status == PromptStatus.OK)
            {
                _space = pLineRes.Value;
            }
            else
            {
                // Returning here still passes through finally, so Excel is closed.
                return;
            }

            // Both the surface and the alignment must have been picked.
            if (res.Status == PromptStatus.OK && res2.Status == PromptStatus.OK)
            {
            // One transaction covers every read and the label groups created on the section views.
            // Those label groups are kept only if the Commit at the end is reached.
            using (Transaction Tx = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable bt = Tx.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = Tx.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The TIN surface is read through the general Surface type, which is enough for
                // the FindElevationAtXY calls below.
                Surface surface = Tx.GetObject(surface_id, OpenMode.ForRead) as Surface;

                var alignment = Tx.GetObject(alignment_id, OpenMode.ForRead);


                    // The RX class must equal Alignment exactly, so an object of a derived class
                    // is skipped. The same exact test is applied to groups, sample lines and
                    // section views below.
                    if (alignment.GetRXClass() == RXClass.GetClass(typeof(Alignment)))
                    {
                        var alignment2 = Tx.GetObject(alignment_id, OpenMode.ForRead) as Alignment;
                        ObjectIdCollection sampleLineGroups = alignment2.GetSampleLineGroupIds();
                        if (sampleLineGroups != null)
                        {
                            // Each sample line gets a block of five rows starting at rw. rw starts at
                            // 4, because rows 1 and 2 are used for the merged title, and runs on
                            // through every sample line group.
                            int rw = 4;
                            foreach (ObjectId id in sampleLineGroups)
                            {
                                // Each id is opened first as a plain Entity so that its class can
                                // be tested before it is opened as the typed object.
                                Entity sampleLineGrup = Tx.GetObject(id, OpenMode.ForRead) as Entity;
                                if (sampleLineGrup.GetRXClass() == RXClass.GetClass(typeof(SampleLineGroup)))
                                {
                                    SampleLineGroup sampleLineGroup1 = Tx.GetObject(id, OpenMode.ForRead) as SampleLineGroup;
                                    ObjectIdCollection sampleLineIds = sampleLineGroup1.GetSampleLineIds();
                                    // cl is the label column and values go in the columns after
                                    // it. It never changes, so every block starts at column A.
                                    int cl = 1;
                                    // One progress meter runs for each sample line group and
                                    // advances one step for each sample line id.
                                    ProgressMeter pm = new ProgressMeter();
                                    pm.Start("Task Progress");
                                    pm.SetLimit(sampleLineIds.Count);

                                    foreach (ObjectId sampleLineId in sampleLineIds)
                                    {
                                        Entity sampleLine = Tx.GetObject(sampleLineId, OpenMode.ForRead) as Entity;
                                        if (sampleLine.GetRXClass() == RXClass.GetClass(typeof(SampleLine)))
                                        {

                                            // The five label cells of the block go down column A
                                            // in rows rw to rw+4. Only the Alignment Name cell
                                            // gets a fill colour.
                                            oSheet.Cells[rw, cl] = "Alignment Name:";
                                            Excel.Range oRng = oSheet.get_Range(oSheet.Cells[rw, cl], oSheet.Cells[rw, cl]);
                                            oRng.Interior.Color = 13882323;
                                            oRng.Font.Bold = true;
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            oSheet.Cells[rw + 1, cl] = "Sample line:";
                                            // This range reaches from row rw+1 back up to row rw,
                                            // so bold and borders are set on both cells. The later
                                            // label ranges also reach back to row rw.
                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 1, cl], oSheet.Cells[rw, cl]);
                                            oRng.Font.Bold = true;
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            oSheet.Cells[rw + 2, cl] = "Station:";
                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 2, cl], oSheet.Cells[rw, cl]);
                                            oRng.Font.Bold = true;
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            oSheet.Cells[rw + 3, cl] = "Offset from Alignment (m):";
                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 3, cl], oSheet.Cells[rw, cl]);
                                            oRng.Font.Bold = true;
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            oSheet.Cells[rw + 4, cl] = "Ground Level Elevation (m):";
                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 4, cl], oSheet.Cells[rw, cl]);
                                            oRng.Font.Bold = true;
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            // The entity is opened again as a SampleLine to read
                                            // its name, station, vertices and section view ids.
                                            var Sample_line = Tx.GetObject(sampleLineId, OpenMode.ForRead) as SampleLine;
                                            var alignName = alignment2.Name;
                                            // All blocks come from the one chosen alignment, so
                                            // every block repeats the same name.
                                            oSheet.Cells[rw, cl + 1] = alignName;
                                            // This range spans the label cell and the value cell
                                            // in row rw. The Sample line and Station value ranges
                                            // below likewise reach back to the label in row rw.
                                            oRng = oSheet.get_Range(oSheet.Cells[rw, cl + 1], oSheet.Cells[rw, cl]);
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            var sampleLineName = Sample_line.Name;
                                            oSheet.Cells[rw + 1, cl + 1] = sampleLineName;
                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 1, cl + 1], oSheet.Cells[rw, cl]);
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;

                                            var station = Sample_line.Station;
                                            // The station goes in as FormatNumber text, so 1234.5
                                            // is written as "1+234.5", and it is left aligned like
                                            // the other values.
                                            string formatedNumer = FormatNumber(station);
                                            oSheet.Cells[rw + 2, cl + 1] = formatedNumer;
                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 2, cl + 1], oSheet.Cells[rw, cl]);
                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;
                                            oRng.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

                                            ObjectIdCollection sectionViews = Sample_line.GetSectionViewIds();//get SectionView ids of the sampleline
                                            // A sample line with section views takes its values
                                            // from offset labels placed on those views. A sample
                                            // line with none has the surface sampled directly
                                            // along its vertices.
                                            if (sectionViews.Count != 0)
                                            {
                                                foreach (ObjectId sectionViewId in sectionViews)
                                                {
                                                    Entity sectionView = Tx.GetObject(sectionViewId, OpenMode.ForRead) as Entity;
                                                    if (sectionView.GetRXClass() == RXClass.GetClass(typeof(SectionView)))
                                                    {
                                                        SectionView sec_view = Tx.GetObject(sectionViewId, OpenMode.ForRead) as SectionView;

                                                        ObjectIdCollection secLineIds = Sample_line.GetSectionIds(); //get Seaction Ids of the Sample line
                                                        // The section cut from the chosen surface is used.
                                                        // It is opened for write because a label group is
                                                        // created against it.
                                                        var section_line = Tx.GetObject(Sample_line.GetSectionId(surface_id), OpenMode.ForWrite) as Section;
                                                        // Majar Interval Added
                                                        ObjectId Offset_label_Id = SectionOffsetLabelGroup.CreateMajor(sec_view.ObjectId, section_line.ObjectId, _space);
                                                        ObjectIdCollection OffsetLabelIds = sec_view.GetSectionOffsetLabelGroupIds();
                                                        // The group id returned by CreateMajor is opened to
                                                        // read the label positions it placed at each
                                                        // interval.
                                                        SectionOffsetLabelGroup sectionOffsetLabelGroup = Tx.GetObject(Offset_label_Id, OpenMode.ForRead)
                                                                          as SectionOffsetLabelGroup; // add Majar label Interval section view

                                                        // count restarts at 1 for each section view, so
                                                        // every view writes from column B onward in the same
                                                        // two rows, and a later view overwrites the cells an
                                                        // earlier view wrote.
                                                        int count = 1;
                                                        // The number of label sub-entities sets the width of
                                                        // the title merge. _offset keeps the widest row of
                                                        // values, from either branch.
                                                        _offset = Math.Max(_offset, sectionOffsetLabelGroup.SubEntityCount); // Add the count of section point to store in Int Cloumn position from Excel                     

                                                        // Each label location is a drawing point.
                                                        // FindOffsetAndElevationAtXY turns it into an offset
                                                        // and an elevation in the terms of the section view,
                                                        // and these go into rows rw+3 and rw+4 of the next
                                                        // column.
                                                        foreach (LabelGroupSubEntity subEntity in sectionOffsetLabelGroup.SubEntities)
                                                        {
                                                            double X = subEntity.LabelLocation.X;
                                                            double Y = subEntity.LabelLocation.Y;
                                                            // Both values start as NaN and are passed by ref so
                                                            // the section view can fill them in.
                                                            double offset1 = double.NaN;
                                                            double elevation1 = double.NaN;
                                                            bool status = sec_view.FindOffsetAndElevationAtXY(X, Y, ref offset1, ref elevation1);

                                                            oSheet.Cells[(rw + 3), (cl + count)] = offset1;
                                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 3, cl + count], oSheet.Cells[rw + 3, cl + count]);
                                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;
                                                            oRng.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;


                                                            // Elevations are rounded to three decimals, while
                                                            // offsets are written exactly as returned.
                                                            oSheet.Cells[(rw + 4), (cl + count)] = Math.Round(elevation1, 3);
                                                            oRng = oSheet.get_Range(oSheet.Cells[rw + 4, cl + count], oSheet.Cells[rw + 4, cl + count]);
                                                            oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                                            oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;
                                                            oRng.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                                                            count++;
                                                        }

                                                    }
                                                }
                                            }

                                            else
                                            {
                                                // Vertex 1 is taken as the centre on the alignment,
                                                // and vertices 0 and 2 are the two ends. A sample line
                                                // of two vertices has them as its ends, and its centre
                                                // is where it crosses the alignment.
                                                Point2d startPoint = new Point2d(Sample_line.Vertices[0].Location.X, Sample_line.Vertices[0].Location.Y);
                                                // On a line of three or more vertices, vertex 1 is
                                                // the centre. On a line of exactly two it is the far
                                                // end and is replaced just below.
                                                Point2d middlePoint = new Point2d(Sample_line.Vertices[1].Location.X, Sample_line.Vertices[1].Location.Y);
                                                // endVertex is 1 on a two-vertex line and 2
                                                // otherwise, so no index past the last vertex is
                                                // read.
                                                int endVertex = Math.Min(2, Sample_line.Vertices.Count - 1);
                                                Point2d endPoint = new Point2d(Sample_line.Vertices[endVertex].Location.X, Sample_line.Vertices[endVertex].Location.Y);
                                                if (Sample_line.Vertices.Count == 2)
                                                {
                                                    double station0 = 0, offset0 = 0, offset1 = 0;
                                                    alignment2.StationOffset(startPoint.X, startPoint.Y, ref station0, ref offset0);
                                                    alignment2.StationOffset(endPoint.X, endPoint.Y, ref station0, ref offset1);
                                                    // StationOffset gives the signed offset of each end
                                                    // from the alignment, and the centre is placed by
                                                    // linear interpolation where that offset reaches
                                                    // zero. With offset0 = -10 and offset1 = 20 the
                                                    // factor is -10 / -30 = 1/3, so the centre lies a
                                                    // third of the way from start to end.
                                                    middlePoint = startPoint + startPoint.GetVectorTo(endPoint) * (offset0 / (offset0 - offset1));
                                                }

                                                double ZmiddlePoint;
                                                try
                                                {
                                                    // ZmiddlePoint holds the elevation at the middle
                                                    // vertex, and 0 is written when the surface lookup
                                                    // throws, for example when the point lies outside
                                                    // the surface.
                                                    ZmiddlePoint = surface.FindElevationAtXY(middlePoint.X, middlePoint.Y);
                                                }
                                                catch (System.Exception)
                                                {
                                                    ZmiddlePoint = 0;
                                                }

                                                double ZendPoint;
                                                try
                                                {
                                                    // ZendPoint holds the rounded elevation at vertex
                                                    // 2, which is the far end of the right arm.
                                                    ZendPoint = Math.Round(surface.FindElevationAtXY(endPoint.X, endPoint.Y), 3);
                                                }
                                                catch (System.Exception)
                                                {
                                                    ZendPoint = 0;
                                                }

                                                double ZstartPoint;
                                                try
                                                {
                                                    // ZstartPoint holds the elevation at vertex 0,
                                                    // which is the far end of the left arm.
                                                    ZstartPoint = surface.FindElevationAtXY(startPoint.X, startPoint.Y);
                                                }
                                                catch (System.Exception)
                                                {
                                                    ZstartPoint = 0;
                                                }

                                                // Add the left side offsets up to the centre
                                                List<double> z_values = new List<double>();
                                                List<double> offset_values = new List<double>();
                                                // distance1 is the length of the left arm from the
                                                // centre to vertex 0. Samples are taken every _space
                                                // along it and get negative offsets.
                                                var distance1 = middlePoint.GetDistanceTo(startPoint);
                                                double offsetStep = -1 * _space;
                                                int i = 1;
                                                // j only counts the steps and stops before the
                                                // rounded arm length, so no sample reaches the end
                                                // point, which is added after the loop. With
                                                // distance1 = 25.3 and _space = 10 the limit is 25:
                                                // samples are taken at i = 1 and 2 with offsets -10
                                                // and -20, then the end is added at -25. When
                                                // distance1 is 0 the body never runs, so the
                                                // division by distance1 is never reached.
                                                for (double j = _space; j < Math.Round(distance1); j = j + _space)
                                                {
                                                    // The sample point lies i steps of _space from the
                                                    // centre along the unit vector toward vertex 0.
                                                    double x1 = middlePoint.X + i * _space * ((startPoint.X - middlePoint.X) / distance1);
                                                    double y1 = middlePoint.Y + i * _space * ((startPoint.Y - middlePoint.Y) / distance1);

                                                    double z1;
                                                    try
                                                    {
                                                        z1 = surface.FindElevationAtXY(x1, y1);
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                        // A failed lookup writes 0, as at the centre and the
                                                        // ends.
                                                        z1 = 0;
                                                    }

                                                    z_values.Add(Math.Round(z1, 3));
                                                    offset_values.Add(offsetStep * i);
                                                    i++;
                                                }

                                                z_values.Add(Math.Round(ZstartPoint, 3));
                                                // The end offset is the arm length rounded to a
                                                // whole number, so it can be closer than _space to
                                                // the last sample.
                                                offset_values.Add(-1 * (int)Math.Round(distance1));
                                                // Reversing puts the left side in order from the far
                                                // end to the centre, so -10, -20, -25 becomes -25,
                                                // -20, -10, and the centre's 0 is added after it.
                                                z_values.Reverse();
                                                offset_values.Reverse();

                                                z_values.Add(Math.Round(ZmiddlePoint, 3));
                                                offset_values.Add(0);

                                                // Add the right side offsets from the centre
                                                distance1 = middlePoint.GetDistanceTo(endPoint);
                                                // The right arm is sampled toward the end vertex
                                                // with positive offsets. Taking the left example
                                                // together with a right arm of 14.6, the full row
                                                // reads -25, -20, -10, 0, 10, 15.
                                                offsetStep = _space;
                                                i = 1;

                                                for (double j = _space; j < Math.Round(distance1); j = j + _space)
                                                {
                                                    double x1 = middlePoint.X + i * _space * ((endPoint.X - middlePoint.X) / distance1);
                                                    double y1 = middlePoint.Y + i * _space * ((endPoint.Y - middlePoint.Y) / distance1);

                                                    double z1;
                                                    try
                                                    {
                                                        z1 = surface.FindElevationAtXY(x1, y1);
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                        z1 = 0;
                                                    }

                                                    z_values.Add(Math.Round(z1, 3));
                                                    offset_values.Add(offsetStep * i);
                                                    i++;
                                                }

                                                z_values.Add(Math.Round(ZendPoint, 3));
                                                offset_values.Add((int)Math.Round(distance1));

                                                int count1 = 1;
                                                // Both lists always have the same length and are
                                                // written as pairs: offsets in row rw+3 and
                                                // elevations in row rw+4, from column B onward.
                                                for (int r = 0; r < z_values.Count; r++)
                                                {
                                                    oSheet.Cells[(rw + 3), (cl + count1)] = offset_values[r];
                                                    oRng = oSheet.get_Range(oSheet.Cells[rw + 3, cl + count1], oSheet.Cells[rw + 3, cl + count1]);
                                                    oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                                    oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;
                                                    oRng.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

                                                    oSheet.Cells[(rw + 4), (cl + count1)] = z_values[r];
                                                    oRng = oSheet.get_Range(oSheet.Cells[rw + 4, cl + count1], oSheet.Cells[rw + 4, cl + count1]);
                                                    oRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                                    oRng.Borders.Weight = Excel.XlBorderWeight.xlThin;
                                                    oRng.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;                                                   
                                                    count1++;                                                   
                                                }
                                                // _offset keeps the larger of its earlier value and
                                                // this row's count, so the title below spans every
                                                // value column written so far.
                                                _offset = Math.Max(_offset, z_values.Count);

                                            }

                                        }
                                        // rw moves on by seven for each sample line id, whether or
                                        // not the id passed the SampleLine test. That covers the
                                        // five rows of the block and two blank rows before the
                                        // next block.
                                        rw = rw + 7;
                                        pm.MeterProgress();
                                        // DoEvents lets Windows handle pending messages, so the
                                        // progress meter can repaint during a long run.
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                    pm.Stop();

                                }
                            }

                        }

                    }


                // Merge function
                Excel.Range _tmpRange = oSheet.Cells.get_Range(oSheet.Cells[1, 1], oSheet.Cells[2, _offset + 1]);
                Excel.Style _tmpStyle = _tmpRange.Cells.Style as Excel.Style;
                // Cells from A1 down to row 2 of column _offset + 1 are merged into one title
                // cell. When no values were written, _offset is still 0 and the title covers only
                // A1:A2.
                _tmpRange.Merge(System.Type.Missing);
                _tmpRange.set_Value(System.Type.Missing, "Ground Level Report of Sample Lines");
                _tmpRange.Font.Bold = true;
                _tmpRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter; ;
                _tmpRange.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter; ;
                _tmpRange.Font.Size = 18;
                // AutoFit runs after every cell is written, so the column widths match the
                // finished contents.
                oSheet.Columns.AutoFit();
                _tmpRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                _tmpRange.Borders.Weight = Excel.XlBorderWeight.xlThin;
                workbook_count++;

                // Create a SaveFileDialog instance
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                // Set the filter for the types of files that can be saved
                saveFileDialog.Filter = "Excel Files (*.xlsx)|*.xlsx|All Files (*.*)|*.*";

                // Set the dialog title
                saveFileDialog.Title = "Save File";

                // Show the dialog and check if the user clicked OK
                var result = saveFileDialog.ShowDialog();

                // The dialog is shown again under a new title for as long as the user picks a file
                // that already exists, so an existing file is never overwritten. Cancelling at any
                // point leaves result not OK, and nothing is saved.
                while (result == DialogResult.OK && File.Exists(saveFileDialog.FileName))
                {
                    saveFileDialog.Title = "Save File With Aonther Name";
                    result = saveFileDialog.ShowDialog();
                }

                // SaveAs writes the workbook to the chosen path and leaves every other optional
                // setting at Excel's default.
                if (result == DialogResult.OK)
                {
                    // Handle saving the file here
                    oWB.SaveAs(saveFileDialog.FileName, misValue, misValue, misValue, misValue, misValue,
                                   Excel.XlSaveAsAccessMode.xlNoChange, misValue, misValue, misValue, misValue, misValue);
                }                     

            
                // Commit comes after the save, and it keeps the offset label groups created on the
                // section views in the drawing. If anything above throws, the transaction is
                // disposed without a commit and those groups are discarded.
                Tx.Commit();
            }

            }
            }
            finally
            {
                // However the command ends, the workbook is closed (a chosen file was already
                // written by SaveAs) and the hidden Excel is quit.
                oWB.Close(false, misValue, misValue);
                oXL.Quit();
            }

        }



        /// <summary>
        /// AutoCAD calls this when it unloads the application. It is empty, since each run of the
        /// command closes its own Excel instance.
        /// </summary>
        public void Terminate()
        {


        }
    }
}
