// Stand-in for DevExpress over Windows Forms: DevExpress.XtraReports.UI (a plain report: the template's name and a table of the DataSource rows, printed or previewed with System.Drawing.Printing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// A report from a template file. The report engine is not here: the stand-in prints the template's name as the
    /// title and the simple properties of each DataSource row as a table.
    /// </summary>
    public partial class XtraReport : Component
    {
        internal string Name { get; set; }

        public object DataSource { get; set; }

        /// <summary>
        /// Only checks that the file exists and keeps its name; the file's contents are never read,
        /// and loadState is ignored. DevExpress loads the report's layout from the file.
        /// </summary>
        public static XtraReport FromFile(string path, bool loadState)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Report template not found", path);
            return new XtraReport { Name = Path.GetFileNameWithoutExtension(path) };
        }

        /// <summary>The table to print: the header and one row of texts for each DataSource row.</summary>
        internal List<string[]> GetTable()
        {
            var table = new List<string[]>();
            var rows = (DataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            if (rows.Count == 0)
                return table;
            PropertyDescriptor[] props = TypeDescriptor.GetProperties(rows[0]).Cast<PropertyDescriptor>()
                .Where(p => p.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
                .ToArray();
            table.Add(props.Select(p => p.DisplayName).ToArray());
            foreach (object row in rows)
                table.Add(props.Select(p => Convert.ToString(p.GetValue(row))).ToArray());
            return table;
        }
    }

    /// <summary>Prints or previews an XtraReport through a PrintDocument.</summary>
    public partial class ReportPrintTool : IDisposable
    {
        private readonly XtraReport m_report;
        private readonly PrintDocument m_document = new PrintDocument();
        private List<string[]> m_table;
        private int m_nextRow;

        public ReportPrintTool(XtraReport report)
        {
            m_report = report;
            m_document.DocumentName = report.Name;
            m_document.BeginPrint += (s, e) =>
            {
                m_table = m_report.GetTable();
                m_nextRow = 1;
            };
            m_document.PrintPage += PrintPage;
        }

        public PrinterSettings PrinterSettings
        {
            get { return m_document.PrinterSettings; }
        }

        public void Print()
        {
            m_document.Print();
        }

        public void ShowPreviewDialog()
        {
            // Shows the Windows Forms print preview, not the DevExpress document preview window.
            using (var dialog = new PrintPreviewDialog { Document = m_document, Width = 900, Height = 700 })
                dialog.ShowDialog();
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle area = e.MarginBounds;
            float y = area.Top;
            using (var title = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            using (var bold = new Font(font, FontStyle.Bold))
            {
                e.Graphics.DrawString(m_report.Name, title, Brushes.Black, area.Left, y);
                y += title.GetHeight(e.Graphics) * 1.5f;
                if (m_table.Count == 0)
                {
                    e.HasMorePages = false;
                    return;
                }
                int columns = m_table[0].Length;
                float width = columns == 0 ? area.Width : (float)area.Width / columns;
                float lineHeight = font.GetHeight(e.Graphics) * 1.3f;
                DrawRow(e.Graphics, m_table[0], bold, area.Left, y, width);
                y += lineHeight;
                while (m_nextRow < m_table.Count && y + lineHeight <= area.Bottom)
                {
                    DrawRow(e.Graphics, m_table[m_nextRow++], font, area.Left, y, width);
                    y += lineHeight;
                }
                e.HasMorePages = m_nextRow < m_table.Count;
            }
        }

        private static void DrawRow(Graphics g, string[] cells, Font font, float left, float y, float width)
        {
            for (int i = 0; i < cells.Length; i++)
                g.DrawString(cells[i], font, Brushes.Black, new RectangleF(left + i * width, y, width - 4, font.GetHeight(g) * 1.2f));
        }

        public void Dispose()
        {
            m_document.Dispose();
        }
    }
}
