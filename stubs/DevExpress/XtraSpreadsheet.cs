// Stand-in for DevExpress over Windows Forms: DevExpress.Spreadsheet and DevExpress.XtraSpreadsheet (a read-only sheet view on a DataGridView; xls/xlsx/csv/txt are read by ExcelDataReader).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using ExcelReaderConfiguration = ExcelDataReader.ExcelReaderConfiguration;
using ExcelReaderFactory = ExcelDataReader.ExcelReaderFactory;
using IExcelDataReader = ExcelDataReader.IExcelDataReader;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xls, Xlsx, Csv, Text }

    /// <summary>The value of a cell; ToString gives its text (empty for an empty cell).</summary>
    public partial class CellValue
    {
        internal CellValue(object value)
        {
            Value = value;
        }

        internal object Value { get; }

        internal bool IsEmpty
        {
            get { return Value == null || Value is DBNull || (Value is string s && s.Length == 0); }
        }

        public override string ToString()
        {
            return Value == null || Value is DBNull ? string.Empty : Convert.ToString(Value);
        }
    }

    /// <summary>
    /// A rectangle of cells of a worksheet (rows and columns from 0). ToString gives
    /// Range: "A2:A10", worksheet:"Sheet1" as the spreadsheet does.
    /// </summary>
    public partial class CellRange
    {
        internal CellRange(Worksheet worksheet, int top, int left, int bottom, int right)
        {
            Worksheet = worksheet;
            TopRowIndex = top;
            LeftColumnIndex = left;
            BottomRowIndex = bottom;
            RightColumnIndex = right;
        }

        public Worksheet Worksheet { get; }

        public int TopRowIndex { get; }

        public int LeftColumnIndex { get; }

        public int BottomRowIndex { get; }

        public int RightColumnIndex { get; }

        public int RowCount
        {
            get { return BottomRowIndex - TopRowIndex + 1; }
        }

        public int ColumnCount
        {
            get { return RightColumnIndex - LeftColumnIndex + 1; }
        }

        /// <summary>The index-th cell, row by row.</summary>
        public Cell this[int index]
        {
            get
            {
                int row = TopRowIndex + index / ColumnCount;
                int col = LeftColumnIndex + index % ColumnCount;
                return new Cell(Worksheet, row, col);
            }
        }

        /// <summary>The value of the top-left cell.</summary>
        public CellValue Value
        {
            get { return new CellValue(Worksheet.GetValue(TopRowIndex, LeftColumnIndex)); }
        }

        /// <summary>The common part of both ranges, or null when they do not meet.</summary>
        public CellRange Intersect(CellRange other)
        {
            if (other == null || other.Worksheet != Worksheet)
                return null;
            int top = Math.Max(TopRowIndex, other.TopRowIndex);
            int left = Math.Max(LeftColumnIndex, other.LeftColumnIndex);
            int bottom = Math.Min(BottomRowIndex, other.BottomRowIndex);
            int right = Math.Min(RightColumnIndex, other.RightColumnIndex);
            if (top > bottom || left > right)
                return null;
            return new CellRange(Worksheet, top, left, bottom, right);
        }

        /// <summary>The range grown until no filled cell touches it (as Ctrl+* in a spreadsheet).</summary>
        public CellRange CurrentRegion
        {
            get
            {
                int top = TopRowIndex, left = LeftColumnIndex, bottom = BottomRowIndex, right = RightColumnIndex;
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    if (top > 0 && Worksheet.AnyFilled(top - 1, Math.Max(0, left - 1), top - 1, right + 1)) { top--; grown = true; }
                    if (Worksheet.AnyFilled(bottom + 1, Math.Max(0, left - 1), bottom + 1, right + 1)) { bottom++; grown = true; }
                    if (left > 0 && Worksheet.AnyFilled(Math.Max(0, top - 1), left - 1, bottom + 1, left - 1)) { left--; grown = true; }
                    if (Worksheet.AnyFilled(Math.Max(0, top - 1), right + 1, bottom + 1, right + 1)) { right++; grown = true; }
                }
                return new CellRange(Worksheet, top, left, bottom, right);
            }
        }

        public string GetReferenceA1()
        {
            string first = Worksheet.CellName(TopRowIndex, LeftColumnIndex);
            if (RowCount == 1 && ColumnCount == 1)
                return first;
            return first + ":" + Worksheet.CellName(BottomRowIndex, RightColumnIndex);
        }

        public override string ToString()
        {
            return string.Format("Range: \"{0}\", worksheet:\"{1}\"", GetReferenceA1(), Worksheet.Name);
        }
    }

    /// <summary>One cell.</summary>
    public partial class Cell : CellRange
    {
        internal Cell(Worksheet worksheet, int row, int column)
            : base(worksheet, row, column, row, column)
        {
        }
    }

    /// <summary>A row of a worksheet; the indexer gives its cells.</summary>
    public partial class Row
    {
        private readonly Worksheet m_worksheet;
        private readonly int m_index;

        internal Row(Worksheet worksheet, int index)
        {
            m_worksheet = worksheet;
            m_index = index;
        }

        public Cell this[int column]
        {
            get { return new Cell(m_worksheet, m_index, column); }
        }
    }

    public partial class RowCollection
    {
        private readonly Worksheet m_worksheet;

        internal RowCollection(Worksheet worksheet)
        {
            m_worksheet = worksheet;
        }

        public Row this[int index]
        {
            get { return new Row(m_worksheet, index); }
        }
    }

    /// <summary>A sheet: its cell values row by row. The indexer takes an A1 reference ("A2:A10", "Sheet1!A2:A10").</summary>
    public partial class Worksheet
    {
        private readonly List<object[]> m_rows;

        internal Worksheet(string name, List<object[]> rows)
        {
            Name = name;
            m_rows = rows;
            ColumnCount = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
        }

        public string Name { get; }

        internal int RowCount
        {
            get { return m_rows.Count; }
        }

        internal int ColumnCount { get; }

        public RowCollection Rows
        {
            get { return new RowCollection(this); }
        }

        /// <summary>All cells that hold data: from A1 to the last filled row and column.</summary>
        public CellRange Cells
        {
            // Unlike DevExpress, where Cells covers every cell of the worksheet, this stub returns
            // only the used range from A1 to the last filled row and column.
            get { return GetUsedRange(); }
        }

        public CellRange GetUsedRange()
        {
            return new CellRange(this, 0, 0, Math.Max(0, RowCount - 1), Math.Max(0, ColumnCount - 1));
        }

        public CellRange this[string reference]
        {
            get
            {
                string address = reference.Contains("!") ? reference.Substring(reference.LastIndexOf('!') + 1) : reference;
                string[] parts = address.Split(':');
                ParseCell(parts[0], out int top, out int left);
                int bottom = top, right = left;
                if (parts.Length > 1)
                    ParseCell(parts[1], out bottom, out right);
                return new CellRange(this, Math.Min(top, bottom), Math.Min(left, right), Math.Max(top, bottom), Math.Max(left, right));
            }
        }

        internal object GetValue(int row, int column)
        {
            if (row < 0 || row >= m_rows.Count || column < 0 || column >= m_rows[row].Length)
                return null;
            return m_rows[row][column];
        }

        internal bool AnyFilled(int top, int left, int bottom, int right)
        {
            for (int r = top; r <= bottom; r++)
                for (int c = left; c <= right; c++)
                    if (!new CellValue(GetValue(r, c)).IsEmpty)
                        return true;
            return false;
        }

        internal static string ColumnName(int column)
        {
            string name = string.Empty;
            for (int n = column + 1; n > 0; n = (n - 1) / 26)
                name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }

        internal string CellName(int row, int column)
        {
            return ColumnName(column) + (row + 1);
        }

        private static void ParseCell(string a1, out int row, out int column)
        {
            a1 = a1.Trim().Replace("$", string.Empty).ToUpperInvariant();
            int i = 0;
            column = 0;
            while (i < a1.Length && char.IsLetter(a1[i]))
                column = column * 26 + (a1[i++] - 'A' + 1);
            column--;
            row = int.Parse(a1.Substring(i)) - 1;
        }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    public partial class CsvImportOptions
    {
        public Encoding Encoding { get; set; }
    }

    public partial class SpreadsheetImportOptions
    {
        public CsvImportOptions Csv { get; } = new CsvImportOptions();
        public CsvImportOptions Txt { get; } = new CsvImportOptions();
    }

    public partial class SpreadsheetControlOptions
    {
        public SpreadsheetImportOptions Import { get; } = new SpreadsheetImportOptions();
    }

    /// <summary>
    /// Shows the first sheet of a workbook in a DataGridView (columns A, B, ..., rows 1, 2, ...). LoadDocument reads
    /// xls/xlsx with ExcelDataReader and csv/txt with its CSV reader. Selection is the selected cells' rectangle;
    /// Click fires when a mouse button is released on the sheet.
    /// </summary>
    public partial class SpreadsheetControl : Control
    {
        private readonly DataGridView m_grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            SelectionMode = DataGridViewSelectionMode.CellSelect,
            BackgroundColor = System.Drawing.SystemColors.Window,
            RowHeadersWidth = 60,
        };

        public SpreadsheetControl()
        {
            Controls.Add(m_grid);
            m_grid.MouseUp += (s, e) => OnClick(e);
            ActiveWorksheet = new Worksheet("Sheet1", new List<object[]>());
        }

        public SpreadsheetControlOptions Options { get; } = new SpreadsheetControlOptions();

        /// <summary>
        /// Edits made in the grid stay in the DataGridView and never reach ActiveWorksheet, so its
        /// values keep what LoadDocument read; in DevExpress an edited cell changes the document's
        /// cell value.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_grid.ReadOnly; }
            set { m_grid.ReadOnly = value; }
        }

        public Worksheet ActiveWorksheet { get; private set; }

        public CellRange Selection
        {
            get
            {
                var cells = m_grid.SelectedCells.Cast<DataGridViewCell>().ToList();
                if (cells.Count == 0 && m_grid.CurrentCell != null)
                    cells.Add(m_grid.CurrentCell);
                if (cells.Count == 0)
                    return new CellRange(ActiveWorksheet, 0, 0, 0, 0);
                // Cells selected apart are merged here into one bounding rectangle, while a
                // DevExpress selection keeps its separate areas.
                return new CellRange(ActiveWorksheet, cells.Min(c => c.RowIndex), cells.Min(c => c.ColumnIndex),
                    cells.Max(c => c.RowIndex), cells.Max(c => c.ColumnIndex));
            }
        }

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            var rows = new List<object[]>();
            string sheetName = "Sheet1";
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Encoding encoding = format == DocumentFormat.Text ? Options.Import.Txt.Encoding : Options.Import.Csv.Encoding;
                var config = new ExcelReaderConfiguration { FallbackEncoding = encoding ?? Encoding.Default };
                using (IExcelDataReader reader = format == DocumentFormat.Csv || format == DocumentFormat.Text
                    ? ExcelReaderFactory.CreateCsvReader(stream, config)
                    : ExcelReaderFactory.CreateReader(stream, config))
                {
                    if (!string.IsNullOrEmpty(reader.Name))
                        sheetName = reader.Name;
                    // Only the first sheet is read, since NextResult is never called. Each cell
                    // keeps only the value ExcelDataReader gives, with no formula or format.
                    // DevExpress loads every sheet of the workbook with its formulas and formats.
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                            values[i] = reader.GetValue(i);
                        rows.Add(values);
                    }
                }
            }
            ActiveWorksheet = new Worksheet(sheetName, rows);
            ShowSheet();
        }

        private void ShowSheet()
        {
            Worksheet sheet = ActiveWorksheet;
            m_grid.Rows.Clear();
            m_grid.Columns.Clear();
            for (int c = 0; c < sheet.ColumnCount; c++)
            {
                m_grid.Columns.Add(Worksheet.ColumnName(c), Worksheet.ColumnName(c));
                m_grid.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            for (int r = 0; r < sheet.RowCount; r++)
            {
                var cells = new object[sheet.ColumnCount];
                for (int c = 0; c < cells.Length; c++)
                    cells[c] = new CellValue(sheet.GetValue(r, c)).ToString();
                int index = m_grid.Rows.Add(cells);
                m_grid.Rows[index].HeaderCell.Value = (r + 1).ToString();
            }
        }
    }
}
