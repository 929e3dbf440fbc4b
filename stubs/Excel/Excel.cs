// Stand-in for the spreadsheet program's interop (Microsoft.Office.Interop.Excel), written from
// the plug-ins' calls only. A workbook holds one sheet; saving writes the sheet's cells as
// tab-separated text, one line a row, and Open reads such a file back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Keeps each sheet's cell values in a dictionary keyed by row and column counted from 1. Range
    /// indexers, Value, ClearContents and the tab-separated save all read and write that
    /// dictionary, while the formatting members only store what is assigned to them.
    /// </summary>
    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignLeft = -4131 }
    public enum XlVAlign { xlVAlignCenter = -4108 }
    public enum XlLineStyle { xlContinuous = 1 }
    public enum XlBorderWeight { xlThin = 2 }
    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public Application() { Workbooks = new Workbooks(); }
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; }
        /// <summary>
        /// Quit does nothing here, whereas Excel's Quit closes the application.
        /// </summary>
        public void Quit() { }
    }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        /// <summary>
        /// The template is ignored and the workbook gets no file name, unlike Excel, which bases
        /// the new workbook on a given template.
        /// </summary>
        public Workbook Add(object template = null) => new Workbook(null);

        /// <summary>Reads a workbook saved by this stand-in; a missing file throws as the program does.</summary>
        public Workbook Open(string filename)
        {
            if (!File.Exists(filename)) throw new COMException("Sorry, we couldn't find " + filename + ".");
            Workbook workbook = new Workbook(filename);
            string[] lines = File.ReadAllLines(filename);
            for (int row = 0; row < lines.Length; row++)
            {
                string[] values = lines[row].Split('\t');
                for (int col = 0; col < values.Length; col++)
                    if (values[col].Length > 0) workbook.Worksheets[1].Values[Tuple.Create(row + 1, col + 1)] = values[col];
            }
            return workbook;
        }
    }

    public class Workbook
    {
        internal Workbook(string fullName)
        {
            FullName = fullName;
            Worksheets = new Sheets(this);
        }
        public string FullName { get; private set; }
        public Sheets Worksheets { get; }

        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            // Every argument but Filename is ignored and the sheet is always written as
            // tab-separated text, unlike Excel, which writes the format that FileFormat asks for.
            FullName = (string)Filename;
            Worksheets[1].Write(FullName);
        }

        /// <summary>Closing with true saves the workbook where it was opened or last saved.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool save && save) Worksheets[1].Write(Filename as string ?? FullName);
        }
    }

    public class Sheets
    {
        readonly List<Worksheet> sheets;
        internal Sheets(Workbook workbook) { sheets = new List<Worksheet> { new Worksheet(workbook, "Sheet1") }; }

        /// <summary>A sheet by its number (from 1) or its name.</summary>
        [System.Runtime.CompilerServices.IndexerName("Sheet")]
        public Worksheet this[object index] => index is string name
            ? sheets.FirstOrDefault(s => s.Name == name) ?? throw new COMException("No sheet named " + name + ".")
            : sheets[Convert.ToInt32(index) - 1];

        public Worksheet get_Item(object index) => this[index];
    }

    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string name)
        {
            Parent = workbook;
            Name = name;
            Cells = new Range(this, 1, 1, int.MaxValue, int.MaxValue);
            Columns = Cells;
        }
        public Workbook Parent { get; }
        public string Name { get; set; }
        /// <summary>The values of the cells, by (row, column).</summary>
        internal Dictionary<Tuple<int, int>, object> Values { get; } = new Dictionary<Tuple<int, int>, object>();
        public Range Cells { get; }
        public Range Columns { get; }

        public Range get_Range(object cell1, object cell2) => Range.Spanning((Range)cell1, (Range)cell2);

        public void SaveAs(string Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AddToMru = null, object TextCodepage = null,
            object TextVisualLayout = null, object Local = null)
        {
            Parent.SaveAs(Filename);
        }

        internal void Write(string path)
        {
            int rows = Values.Keys.Select(k => k.Item1).DefaultIfEmpty(0).Max();
            int cols = Values.Keys.Select(k => k.Item2).DefaultIfEmpty(0).Max();
            IEnumerable<string> lines = Enumerable.Range(1, rows).Select(r => string.Join("\t", Enumerable.Range(1, cols).Select(c =>
                Values.TryGetValue(Tuple.Create(r, c), out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "")));
            File.WriteAllLines(path, lines);
        }
    }

    /// <summary>A block of cells from (Row, Column) to (LastRow, LastColumn); its value is the first cell's.</summary>
    public class Range
    {
        readonly Worksheet sheet;
        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }
        public int Row { get; }
        public int Column { get; }
        internal int LastRow { get; }
        internal int LastColumn { get; }

        internal static Range Spanning(Range a, Range b) => new Range(a.sheet, Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column),
            Math.Max(a.LastRow, b.LastRow), Math.Max(a.LastColumn, b.LastColumn));

        /// <summary>The cell at (row, column) counted from this range's corner; setting it sets the cell's value.</summary>
        public dynamic this[object row, object column]
        {
            get => Cell(row, column);
            set => Cell(row, column).Value = value;
        }

        Range Cell(object row, object column)
        {
            int r = Row + Convert.ToInt32(row) - 1, c = Column + Convert.ToInt32(column) - 1;
            return new Range(sheet, r, c, r, c);
        }

        public object Value
        {
            get => sheet.Values.TryGetValue(Tuple.Create(Row, Column), out object v) ? v : null;
            set
            {
                if (value is Range other) value = other.Value;
                if (value == null) sheet.Values.Remove(Tuple.Create(Row, Column));
                else sheet.Values[Tuple.Create(Row, Column)] = value;
            }
        }

        public void set_Value(object RangeValueDataType, object value) { Value = value; }

        /// <summary>Empties the values of the cells in this range.</summary>
        public void ClearContents()
        {
            foreach (Tuple<int, int> cell in sheet.Values.Keys.Where(k => k.Item1 >= Row && k.Item1 <= LastRow && k.Item2 >= Column && k.Item2 <= LastColumn).ToList())
                sheet.Values.Remove(cell);
        }

        public Range Cells => this;
        public Range get_Range(object cell1, object cell2) => Spanning((Range)cell1, (Range)cell2);
        public Style Style { get; } = new Style();
        public Font Font => Style.Font;
        public Interior Interior { get; } = new Interior();
        public Borders Borders { get; } = new Borders();
        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        public bool MergeCells { get; private set; }
        public void Merge(object Across = null) { MergeCells = true; }
        /// <summary>
        /// AutoFit does nothing here, whereas Excel resizes the columns to fit their contents.
        /// </summary>
        public void AutoFit() { }
    }

    public class Style
    {
        public Font Font { get; } = new Font();
        public object HorizontalAlignment { get; set; }
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Size { get; set; }
    }

    public class Interior
    {
        public object Color { get; set; }
    }

    public class Borders
    {
        public object LineStyle { get; set; }
        public object Weight { get; set; }
    }
}
