/*
 * Tests the GroundLevelReport command, which asks for a surface, an alignment and an offset
 * interval, then writes levels of the alignment's sample lines to a file chosen in a save dialog.
 * SectionLabelPlugin.FormatNumber is also tested directly. Prompt answers are passed to Cad.Run in
 * order, and an empty answer cancels the prompt it meets. The saved report is read back as
 * tab-separated text, with each sample line taking a block of seven rows whose headings sit at
 * rows 4, 11 and 18.
 */
using System.IO;
using System.Linq;
using SectionViewLabel_Table;
using Tests.Helpers;
using Xunit;

namespace Tests
{
    public class SectionLabelTests
    {
        // Surface z = 100 + 0.1 x + 0.05 y. SL-20 has no section view and is sampled on the
        // surface; SL-60 has a view, and its labels come from the points of its section on the
        // chosen surface (EG, not FG). SL-90, in a second group, has only its two ends; Bare has no
        // sample lines.
        const string Drawing = @"
TinSurface EG Points=-100,-100,85;200,-100,115;200,100,125;-100,100,95 Triangles=0;1;2;0;2;3
TinSurface FG Points=-100,-100,200;200,-100,200;200,100,200;-100,100,200 Triangles=0;1;2;0;2;3
Alignment Road Vertices=0,0;200,0
Alignment Bare
SampleLineGroup G1 Alignment=Road
SampleLine SL-20 Group=G1 Station=20 Vertices=20,-12;20,0;20,12
SampleLine SL-60 Group=G1 Station=60 Vertices=60,-10;60,0;60,10
Section SEC-60-FG SampleLine=SL-60 Source=FG Points=-10,200;0,200;10,200
Section SEC-60 SampleLine=SL-60 Source=EG Points=-10,105.5;0,106;10,106.5
SectionView SV-60 SampleLine=SL-60 Location=500,0 OffsetMin=-10 ElevationMin=100
SampleLineGroup G2 Alignment=Road
SampleLine SL-90 Group=G2 Station=90 Vertices=90,-5;90,5
";

        /// <summary>
        /// Splits each line of the saved file on tabs, giving rows of cells indexed from zero.
        /// </summary>
        static string[][] Sheet(string path) => File.ReadAllLines(path).Select(l => l.Split('\t')).ToArray();

        [Fact]
        public void ReportHoldsOffsetsAndLevelsOfBothKindsOfSampleLine()
        {
            Cad.Open(Drawing);
            string path = Cad.TempFile("levels.xlsx");
            using (new Dialogs(form => { }, path))
                Cad.Run("GroundLevelReport", "EG", "Road", "5");
            string[][] rows = Sheet(path);
            Assert.Equal("Ground Level Report of Sample Lines", rows[0][0]);
            Assert.Equal(new[] { "Sample line:", "SL-20" }, rows[4].Take(2));
            Assert.Equal("0+020", rows[5][1]);
            // Every 5 along each arm from the centre, then the arm's end at its rounded length.
            Assert.Equal(new[] { "-12", "-10", "-5", "0", "5", "10", "12" }, rows[6].Skip(1).Take(7));
            // At x 20 the levels follow z = 102 + 0.05 y; for example, the offset -12 gives 102 -
            // 0.6 = 101.4.
            Assert.Equal(new[] { "101.4", "101.5", "101.75", "102", "102.25", "102.5", "102.6" }, rows[7].Skip(1).Take(7));
            Assert.Equal("SL-60", rows[11][1]);
            Assert.Equal(new[] { "-10", "-5", "0", "5", "10" }, rows[13].Skip(1).Take(5));
            // Points between section vertices are interpolated: offset -5 lies halfway between
            // 105.5 and 106, giving 105.75. The FG section, all at 200, would give none of these
            // values.
            Assert.Equal(new[] { "105.5", "105.75", "106", "106.25", "106.5" }, rows[14].Skip(1).Take(5));
            // The second group's line follows the first group's lines, centred where it crosses Road.
            Assert.Equal("SL-90", rows[18][1]);
            // At x 90 the surface gives 109 + 0.05 y, so the ends at -5 and 5 read 108.75 and
            // 109.25.
            Assert.Equal(new[] { "108.75", "109", "109.25" }, rows[21].Skip(1).Take(3));
        }

        [Fact]
        public void FormatNumberPutsThePlusBeforeTheLastThreeDigits()
        {
            SectionLabelPlugin plugin = new SectionLabelPlugin();
            // Stations below 1000 get a leading 0 and three padded digits, and any fraction is
            // kept after those last three digits.
            Assert.Equal("1+234", plugin.FormatNumber(1234));
            Assert.Equal("0+005", plugin.FormatNumber(5));
            Assert.Equal("12+345", plugin.FormatNumber(12345));
            Assert.Equal("1+234.5", plugin.FormatNumber(1234.5));
            Assert.Equal("0+012.5", plugin.FormatNumber(12.5));
            Assert.Equal("123+456", plugin.FormatNumber(123456));
        }

        [Theory]
        [InlineData("EG", "")]
        [InlineData("", "5")]
        public void CancelledSurfaceOrIntervalEndsBeforeTheSaveDialog(string surface, string interval)
        {
            Cad.Open(Drawing);
            string path = Cad.TempFile("levels.xlsx");
            using (new Dialogs(form => { }, path))
                Cad.Run("GroundLevelReport", surface, "Road", interval);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ZeroOrNegativeIntervalIsAskedAgain()
        {
            Cad.Open(Drawing);
            string output;
            using (new Dialogs(form => { }, new string[] { null }))
                output = Cad.Run("GroundLevelReport", "EG", "Bare", "0", "-5", "");
            // Three prompts: the first one, plus the two repeats after 0 and -5.
            Assert.Equal(3, output.Split(new[] { "Enter the Offset interval value" }, System.StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void SaveDialogIsAskedAgainWhileTheFileExists()
        {
            Cad.Open(Drawing);
            string existing = Cad.TempFile("old.xlsx"), path = Cad.TempFile("levels.xlsx");
            File.WriteAllText(existing, "keep");
            // The first save answer names a file that already exists. It is refused without being
            // overwritten, and the second answer is used instead.
            using (new Dialogs(form => { }, existing, path))
                Cad.Run("GroundLevelReport", "EG", "Road", "5");
            Assert.Equal("keep", File.ReadAllText(existing));
            Assert.True(File.Exists(path));
        }
    }
}
