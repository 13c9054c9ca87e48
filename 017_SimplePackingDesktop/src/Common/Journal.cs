using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// What happened to a label: printed (single mode Print, group mode Success), repeated,
    /// cancelled, a box or a pallet closed.
    /// </summary>
    public enum JournalRecordStatus
    {
        Print,
        Success,
        Repeat,
        Cancel,
        CloseBox,
        Box,
        ClosePallet,
        Container
    }

    /// <summary>
    /// One line of the marking journal, taken from the project's selection at the moment of the record.
    /// </summary>
    public class JournalRecord
    {
        public DateTime DateTime { get; set; }
        public JournalRecordStatus Status { get; set; }
        public string Product { get; set; }
        public string Operator { get; set; }
        public decimal PortionCount { get; set; }
        public decimal BoxCount { get; set; }
        public decimal PalletCount { get; set; }
        public decimal Weight { get; set; }
    }

    /// <summary>
    /// Marking journal of a project: AddRecord raises RecordAdded, which a JournalWriter stores.
    /// </summary>
    public class Journal
    {
        private readonly Project m_project;

        public event EventHandler<JournalRecord> RecordAdded;

        public Journal(Project project)
        {
            m_project = project;
        }

        public JournalRecord AddRecord(JournalRecordStatus status)
        {
            var record = new JournalRecord
            {
                DateTime = DateTime.Now,
                Status = status,
                Product = GetName(m_project.SelectedProduct),
                Operator = GetName(m_project.SelectedOperator),
                PortionCount = ToDecimal(m_project.PortionCount?.Value),
                BoxCount = ToDecimal(m_project.BoxCount?.Value),
                PalletCount = ToDecimal(m_project.ContainerCount?.Value),
                Weight = ToDecimal(m_project.BoxWeight?.Value)
            };
            RecordAdded?.Invoke(this, record);
            return record;
        }

        private static string GetName(DataRow row)
        {
            if (row == null || !row.Table.Columns.Contains("Name") || row["Name"] == DBNull.Value)
                return string.Empty;
            return row["Name"].ToString();
        }

        private static decimal ToDecimal(object value)
        {
            return value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Appends every journal record as a line of a CSV file (';' separated, UTF-8), writing the header
    /// when the file is new.
    /// </summary>
    public class JournalWriter
    {
        public const string Header = "Дата;Время;Статус;Номенклатура;Оператор;Порций;Ящиков;Палет;Вес ящика";

        private readonly string m_fileName;

        public JournalWriter(string fileName, Journal journal)
        {
            m_fileName = fileName;
            journal.RecordAdded += Journal_RecordAdded;
        }

        private void Journal_RecordAdded(object sender, JournalRecord record)
        {
            var directory = Path.GetDirectoryName(m_fileName);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            var line = string.Join(";",
                record.DateTime.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                record.DateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                record.Status,
                record.Product.Replace(";", ","),
                record.Operator.Replace(";", ","),
                record.PortionCount.ToString(CultureInfo.InvariantCulture),
                record.BoxCount.ToString(CultureInfo.InvariantCulture),
                record.PalletCount.ToString(CultureInfo.InvariantCulture),
                record.Weight.ToString(CultureInfo.InvariantCulture));

            var isNew = !File.Exists(m_fileName);
            using (var writer = new StreamWriter(m_fileName, true, Encoding.UTF8))
            {
                if (isNew)
                    writer.WriteLine(Header);
                writer.WriteLine(line);
            }
        }
    }
}
