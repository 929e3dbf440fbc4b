/*
 * Turns a list of per-network trench results into one HTML report file. CreateFileNEW writes a
 * fixed page header with the project file's name and the current date and time. Then, for each
 * PipeTrenchDetails in list order, it adds a detail table with one row per PipeDetails and a
 * five-row summary table of totals read from that same PipeTrenchDetails. Per-pipe values are
 * rounded here, while the totals arrive already rounded by their own properties. HTMLClass and
 * CreateFile have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C3D_PipeReport.Models;

namespace C3D_PipeReport
{
    public class HTMLClass
    {
        public HTMLClass()
        {
                    
        }

    }

    public class CreateHTML
    {
        private string filePath = @"D:\Projects\Country Kit C3D\UC9 Pipe Report\sample.html";

        public void CreateFile()
        {
          

        }

        /// <summary>
        /// Builds the whole report as one string, then writes it to filePath in a single call. Only
        /// the file name part of ProjectFilePath appears in the header. If anything throws before
        /// the write, no report is written and the exception goes on to the caller.
        /// </summary>
        public void CreateFileNEW(string filePath,
            string ProjectFilePath,
            List<PipeTrenchDetails>  pipeNetorksTrenchDetails )
        {
            try
            {
                // Only the last segment of the path is kept. For example, a path ending in
                // Sewer.dwg yields Sewer.dwg. A path that ends in a separator yields an empty
                // name.
                string filename = ProjectFilePath;
                // The time is taken when the report is written, not from
                // PipeTrenchDetails.ReportDateTime, and it uses the current culture's long date
                // and time formats.
                string dateTime = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString();
                filename = System.IO.Path.GetFileName(ProjectFilePath);

                // The page header, the company block and the Client and Prepared by values are
                // literal text here; they are not read from the PipeTrenchDetails properties.
                string html_text = "<html <head><title>Test Table</title>";
                html_text += "<style type=\"text/css\">div{width: 10.5in;font-family:Verdana;}th{font-size:12pt;text-align:center;text-decoration:underline;}td{padding: 0.02in 0.15in;text-align:right;}tr{font-size:10pt;}</style></head>";
                html_text += "<body><div><center ><h1> Your Company Name</h1><h2> 123 Main Street</h2><h2> Suite #321</h2><h2> City, State 01234 </h2></center>";
                html_text += "<hr>";
                html_text += "<table border = \"0\" width = \"100%\"><tr><td><b> Pipe Trench Excavation Report </b></td><td align = \"right\" ><b> Client: </b> Client Company </td></tr><tr><td align = \"left\"><b> File Name: " +
                                               filename +
                                               "</b></td><td align = \"right\" ><b> Project Description: </b></td></ tr ><tr><td><b> Report Date: </b> " + dateTime +
                                               " </td><td align =\"right\"><b> Prepared by: </b> Preparer </td></tr ></table> ";
                

                // Each network adds a detail table followed by its own summary. An empty list
                // produces a report that has only the page header.
                foreach (PipeTrenchDetails item in pipeNetorksTrenchDetails)
                {
                    string nw = item.PipeNetworkName;
                    string plName = "Pipe 1";
                    string hwAval = "30";
                    string diff = "2498";
                    string assigned = string.Empty;

                    // These twelve header labels must stay in the same order as the twelve cells
                    // written per pipe below, or the columns will not line up. The br tags split
                    // each label and its unit over two lines.
                    string pipeName = "Pipe Name", 
                           pipeDia = "Pipe Dia<br>(mm)",
                           pipeLength = "Pipe Length<br>(m)",
                           slope = "Slope<br>(%)",
                           pipeArea = "Pipe Area<br>(sq.m)",
                           pipeExcavationVol = "Pipe Excavation Volume<br>(Cu.m)",
                           pipeBeddingDepth = "Pipe Bedding Depth<br>(m)",
                           pipeBeddingVol = "Pipe Bedding Volume<br>(Cu.m)",
                           trenchWidth = "Trench Width<br>(m)",
                           avgDepth = "Avg. Depth<br>(m)",
                           trenchExcavationVol = "Trench Excavation Volume<br>(Cu.m)",
                           trenchBackfillVol = "Trench Backfill Volume<br>(Cu.m)";

                    html_text += "<hr><br>" +
                        "<b>Pipe Network: "+ nw +"</b>"+
                        "<table bordercolor=\"black\" border='1' cellspacing='0' width='100%'>" +
                            "<tbody><tr><th>" + pipeName + "</th><th>" + pipeDia +"</th><th>" + pipeLength +"</th><th>" + slope +
                                        "</th><th>"+ pipeArea +"</th><th>"+ pipeExcavationVol +"</th><th>"+ pipeBeddingDepth +"</th><th>"+ pipeBeddingVol +
                                        "</th><th>"+ trenchWidth +"</th><th>"+ avgDepth + "</th><th>"+ trenchExcavationVol + "</th><th>"+ trenchBackfillVol +
                            "</th></tr>"; ;

                    // When PipeDetails is null, the table keeps just its header row, and every
                    // summary total below comes out as 0.
                    if (item.PipeDetails != null)
                    {
                        foreach (PipeDetails pipeItem in item.PipeDetails)
                        {
                            string name = pipeItem.Name;
                            // ID is already scaled by 1000 in PipeDetails, so an inner width of
                            // 0.2 prints as 200. This value uses plain ToString, so it drops
                            // trailing zeros, unlike the "F" columns.
                            double pipeDia_ = Math.Round(pipeItem.ID, 2);
                            double pipeLength_ = Math.Round(pipeItem.Length, 2);
                            // Slope is stored as a fraction and becomes a percentage here. For
                            // example, 0.005 × 100 = 0.5, which prints as 0.50%. The "F" format
                            // uses the current culture's default digit count and decimal
                            // separator.
                            double slope_ = Math.Round(pipeItem.Slope * 100, 2);
                            double pipeAreaArea = Math.Round(pipeItem.Area, 2);
                            double excavationVol = Math.Round(pipeItem.PipeVolume, 2);
                            double beddingDepth = Math.Round(pipeItem.BeddingDepth, 2);
                            double BeddingVol = Math.Round(pipeItem.Beddingvolume, 2);
                            double trenchWidth_ = Math.Round(pipeItem.TrenchWidth, 2);
                            double deapth = Math.Round(pipeItem.AverageDepth, 2);
                            double texcavationVol = Math.Round(pipeItem.TrenchExcavationVol, 2);
                            double trenchBackfillVol_ = Math.Round(pipeItem.TrenchBackfillVol, 2);

                            html_text += "<tr>" +
                                       "<td>" + name + "</td>" +
                                       "<td>" + pipeDia_.ToString() + "</td>" +
                                       "<td>" + pipeLength_.ToString("F") + "</td>" +
                                       "<td>" + slope_.ToString("F") + "%</td>" +
                                       "<td>" + pipeAreaArea.ToString("F") + "</td>" +
                                       "<td>" + excavationVol.ToString("F") + "</td>" +
                                       "<td>" + beddingDepth.ToString("F") + "</td>" +
                                       "<td>" + BeddingVol.ToString("F") + "</td>" +
                                       "<td>" + trenchWidth_.ToString("F") + "</td>" +
                                       "<td>" + deapth.ToString("F") + "</td>" +
                                       "<td>" + texcavationVol.ToString("F") + "</td>" +
                                       "<td>" + trenchBackfillVol_.ToString("F") + "</td>" +
                                   "</tr>";
                        }
                    }

                    // Closes the detail table for this network before its summary starts.
                    html_text += "</tbody></table>";

                    //**** Summary ******
                    string srno = "Sr. No.",
                           itemSummary = "Item",
                           unit = "Unit",
                           quantity = "Quantity";
                    // Serial number for the summary rows. It runs 1 to 5 and restarts for each
                    // network.
                    int c=1;

                    string s1 = "Total Pipe Length", 
                           s2 = "Total Pipe Excavation Volume",
                           s3 = "Total Pipe Bedding Volume",
                           s4 = "Total Trench Excavation Volume",
                           s5 = "Total Trench Backfill Volume",
                           sm = "m", scum = "Cu.m",
                           asv = "2498";

                    html_text += "<hr><br>" +
                       "<b>Summary</b>";

                    html_text += "<table bordercolor=\"black\" border='1' cellspacing='0' width='100%'>" +
                       "<tbody><tr><th>" + srno + "</th><th>" + itemSummary + "</th><th>" + unit + "</th><th>" + quantity + "</th></tr>";

                    // Totals are sums of unrounded per-pipe values, rounded only once. So two
                    // pipes of 1.004 m each show 1.00 in their rows but give a total of 2.01.
                    // Totals are printed with default formatting, so 12.5 appears as 12.5, not
                    // 12.50.
                    double tPL = item.TotalPipeLength;
                    html_text += "<tr>" +
                                "<td>" + c + "</td>" +
                                "<td>" + s1 + "</td>" +
                                "<td>" + sm + "</td>" +
                                "<td>" + tPL.ToString() + "</td>" +
                              "</tr>";
                    c++;
                    html_text += "<tr>" +
                                "<td>" + c + "</td>" +
                                "<td>" + s2 + "</td>" +
                                "<td>" + scum + "</td>" +
                                "<td>" + item.TotalPipeExcavationVol + "</td>" +
                              "</tr>";
                    c++;
                    html_text += "<tr>" +
                                "<td>" + c + "</td>" +
                                "<td>" + s3 + "</td>" +
                                "<td>" + scum + "</td>" +
                                "<td>" + item.TotalPipeBeddingVol + "</td>" +
                              "</tr>";
                    c++;
                    html_text += "<tr>" +
                                "<td>" + c + "</td>" +
                                "<td>" + s4 + "</td>" +
                                "<td>" + scum + "</td>" +
                                "<td>" + item.TotalTrenchExcavatioVol + "</td>" +
                              "</tr>";
                    c++;
                    html_text += "<tr>" +
                                "<td>" + c + "</td>" +
                                "<td>" + s5 + "</td>" +
                                "<td>" + scum + "</td>" +
                                "<td>" + item.TotalTrenchBackfillVol + "</td>" +
                              "</tr>";
                    html_text += "</tbody></table>";


                }

                // Closes the wrapper div and the body opened in the header.
                html_text += "</div></body>";
                html_text += "</html> ";


                // Creates or overwrites the file in one write, as UTF-8, after the whole document
                // has been built. The target folder must already exist.
                System.IO.File.WriteAllText(filePath, html_text);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

        }

    }
    
}
