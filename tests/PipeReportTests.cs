/*
 * Drives the TrenchExcavationReport command against a small drawing and checks the HTML report it
 * saves. Each test opens the drawing with Cad.Open, then runs the command inside a Dialogs scope.
 * The scope's callback answers the network selection form, its path list answers the save dialog,
 * and every message the command shows is gathered in dialogs.Messages. The saved file is read back
 * and searched for exact table cells, so any change to number formatting or markup breaks these
 * assertions.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tests.Helpers;
using Xunit;

namespace Tests
{
    public class PipeReportTests
    {
        /// <summary>
        /// Three networks: Storm with one pipe, Sewer with one pipe that must stay out of a
        /// Storm-only report, and Empty with none.
        /// </summary>
        const string Drawing = @"
Network Storm
Pipe P1 Network=Storm OuterDiameterOrWidth=0.6 InnerDiameterOrWidth=0.5 Length2DToInsideEdge=50 Slope=0.005 CoverOfStartPoint=1.0 CoverOfEndpoint=1.2 WallThickness=0.05
Network Sewer
Pipe S1 Network=Sewer OuterDiameterOrWidth=0.3 InnerDiameterOrWidth=0.25 Length2DToInsideEdge=20 Slope=0.01 CoverOfStartPoint=1.5 CoverOfEndpoint=1.5 WallThickness=0.025
Network Empty
";

        /// <summary>Checks the named networks in the selection form and clicks OK.</summary>
        static void Choose(Form form, params string[] networks)
        {
            // The list is found by control name. IndexOf gives -1 for a name not in the list, and
            // SetItemChecked then throws, so callers must pass network names that are in the
            // drawing.
            CheckedListBox list = Dialogs.Find<CheckedListBox>(form, "chListBx");
            foreach (string network in networks) list.SetItemChecked(list.Items.IndexOf(network), true);
            Dialogs.Find<Button>(form, "btnOK").PerformClick();
        }

        /// <summary>
        /// Gives null when no file was written, so the Contains assertions fail instead of the read
        /// throwing.
        /// </summary>
        static string Report(string path) => File.Exists(path) ? File.ReadAllText(path) : null;

        [Fact]
        public void ReportHoldsTheChosenNetworksPipesAndTotals()
        {
            Cad.Open(Drawing);
            string path = Cad.TempFile("report.html");
            using (new Dialogs(form => Choose(form, "Storm"), path))
                Cad.Run("TrenchExcavationReport");
            string html = Report(path);
            Assert.Contains("<b>Pipe Network: Storm</b>", html);
            // Sewer must not appear anywhere. In the row below, 500 is 0.5 × 1000, 0.28 is pi ×
            // 0.3^2 rounded, and 0.50% is the slope 0.005 as a percentage.
            Assert.DoesNotContain("Sewer", html);
            // Width 0.6 + 2 x 0.3; depth ((1.0 + 0.05 + 0.5) + (1.2 + 0.05 + 0.5)) / 2; excavation
            // 1.2 x 50 x 1.65; pipe pi x 0.3^2 x 50; bedding 0.2 x 1.2 x 50; backfill the rest.
            Assert.Contains("<td>P1</td><td>500</td><td>50.00</td><td>0.50%</td><td>0.28</td><td>14.14</td>" +
                "<td>0.20</td><td>12.00</td><td>1.20</td><td>1.65</td><td>99.00</td><td>72.86</td>", html);
            // Totals are printed without padding, so the row's 12.00 appears here as 12. Total
            // Pipe Excavation Volume carries the pipe's own volume, 14.14, while the trench volume
            // is 99.
            Assert.Contains("<td>Total Pipe Length</td><td>m</td><td>50</td>", html);
            Assert.Contains("<td>Total Pipe Excavation Volume</td><td>Cu.m</td><td>14.14</td>", html);
            Assert.Contains("<td>Total Pipe Bedding Volume</td><td>Cu.m</td><td>12</td>", html);
            Assert.Contains("<td>Total Trench Excavation Volume</td><td>Cu.m</td><td>99</td>", html);
            Assert.Contains("<td>Total Trench Backfill Volume</td><td>Cu.m</td><td>72.86</td>", html);
        }

        [Fact]
        public void NetworkWithoutPipesGetsHeaderOnlyTableAndZeroTotals()
        {
            Cad.Open(Drawing);
            string path = Cad.TempFile("report.html");
            using (new Dialogs(form => Choose(form, "Empty"), path))
                Cad.Run("TrenchExcavationReport");
            string html = Report(path);
            Assert.Contains("<b>Pipe Network: Empty</b>", html);
            Assert.DoesNotContain("<td>P1</td>", html);
            // All five totals must read 0. Each one ends in the cell sequence being split on, so
            // five matches give six pieces.
            Assert.Equal(5, html.Split(new[] { "</td><td>0</td></tr>" }, System.StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void OkWithNothingCheckedShowsMessageAndKeepsFormOpen()
        {
            Cad.Open(Drawing);
            bool stillOpen = false;
            Dialogs dialogs;
            using (dialogs = new Dialogs(form =>
            {
                Dialogs.Find<Button>(form, "btnOK").PerformClick();
                // This is read before Cancel is clicked, so it records whether OK left the form
                // open.
                stillOpen = Application.OpenForms.Cast<Form>().Contains(form);
                Dialogs.Find<Button>(form, "btnCancel").PerformClick();
            }))
                Cad.Run("TrenchExcavationReport");
            // The empty selection gives exactly one message. Dialogs gets no save path here,
            // because the form only closes through Cancel.
            Assert.Equal(new[] { "Please select at least one item" }, dialogs.Messages);
            Assert.True(stillOpen);
        }

        [Fact]
        public void CancelledSaveDialogWritesNothing()
        {
            Cad.Open(Drawing);
            string folder = Path.GetDirectoryName(Cad.TempFile("unused"));
            // The single null answer cancels the save dialog; afterwards the temporary folder must
            // hold no file at all.
            using (new Dialogs(form => Choose(form, "Storm"), new string[] { null }))
                Cad.Run("TrenchExcavationReport");
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void FailedWriteShowsTheErrorAndWritesNothing()
        {
            Cad.Open(Drawing);
            // The folder missing does not exist, so writing the report fails, and the message
            // shown must name the path.
            string path = Path.Combine(Path.GetDirectoryName(Cad.TempFile("unused")), "missing", "report.html");
            Dialogs dialogs;
            using (dialogs = new Dialogs(form => Choose(form, "Storm"), path))
                Cad.Run("TrenchExcavationReport");
            Assert.False(File.Exists(path));
            Assert.Contains(dialogs.Messages, m => m.Contains(path));
        }
    }
}
