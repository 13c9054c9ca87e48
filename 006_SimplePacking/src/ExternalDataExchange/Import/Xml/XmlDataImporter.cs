using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Common;
using SimplePacking.Exceptions;

namespace SimplePacking.ExternalDataExchange.Import.Xml
{
    /// <summary>
    /// Imports the tables of an XML data file into the project's data set. The file holds the tables as the
    /// project file's content does: Table elements (Name attribute) with Row elements of Cell elements (Name
    /// attribute = column). Only Constants.SupportedTables are read; a row updates the project rows with the same
    /// Identifier (Name for tables without one) and is added otherwise. Id is numbered by the project.
    /// </summary>
    internal class XmlDataImporter
    {
        private readonly Project m_project;
        private readonly XElement m_root;

        public XmlDataImporter(Project project, XElement root)
        {
            m_project = project;
            m_root = root;
        }

        public void ImportAllData()
        {
            var tableElements = m_root.Elements("Table")
                .Where(x => Constants.SupportedTables.Contains((string)x.Attribute("Name")))
                .ToList();
            if (tableElements.Count == 0)
                throw new ImportXmlException("В файле нет таблиц для импорта");

            foreach (var tableElement in tableElements)
            {
                var table = m_project.DataSet.Tables[(string)tableElement.Attribute("Name")];
                if (table != null)
                    ImportTable(table, tableElement);
            }
        }

        private void ImportTable(DataTable table, XElement tableElement)
        {
            string keyColumn = table.Columns.Contains("Identifier") ? "Identifier" : "Name";

            foreach (var rowElement in tableElement.Elements("Row"))
            {
                var values = rowElement.Elements("Cell")
                    .Select(x => new { Column = table.Columns[(string)x.Attribute("Name") ?? string.Empty], Text = x.Value })
                    .Where(x => x.Column != null && x.Column.ColumnName != "Id")
                    .Select(x => new { x.Column, Value = Parse(table, x.Column, x.Text) })
                    .ToList();

                string key = values.Where(x => x.Column.ColumnName == keyColumn).Select(x => x.Value as string).FirstOrDefault();
                var rows = string.IsNullOrEmpty(key)
                    ? new DataRow[0]
                    : table.Rows.OfType<DataRow>().Where(x => x.RowState != DataRowState.Deleted && x[keyColumn] as string == key).ToArray();

                if (rows.Length == 0)
                {
                    var newRow = table.NewRow();
                    values.ForEach(x => newRow[x.Column] = x.Value);
                    table.Rows.Add(newRow);
                    continue;
                }

                foreach (var row in rows)
                    values.ForEach(x => row[x.Column] = x.Value);
            }
        }

        private static object Parse(DataTable table, DataColumn column, string text)
        {
            var value = XmlSerializerHelper.TryParse(column.DataType, text, out bool isSuccessParse);
            if (!isSuccessParse)
                throw new ImportXmlException(string.Format("Неверное значение \"{0}\" поля {1} таблицы {2}", text, column.ColumnName, table.TableName));

            return value ?? DBNull.Value;
        }
    }
}
