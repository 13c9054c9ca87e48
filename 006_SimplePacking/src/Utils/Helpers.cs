/*
 * Keeps a table named NomenclatureVariableReferences inside project.DataSet that links a product
 * id and field name to a variable name. Each accessor looks the table up by name and creates it on
 * first use. It then adds or updates, reads, or removes rows through DataTable.Select filters
 * whose string values pass through EscapeFilterValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;

namespace SimplePacking.Utils
{
    public class Helpers
    {
        internal static DataTable CreateNomenclatureVariableReferencesTable(Project project)
        {
            var result = new DataTable("NomenclatureVariableReferences");
            result.Columns.Add(new DataColumn("ProductId", typeof(int)) { Caption = "ProductId" });
            result.Columns.Add(new DataColumn("FieldName", typeof(string)) { Caption = "FieldName" });
            result.Columns.Add(new DataColumn("VariableName", typeof(string)) { Caption = "VariableName" });
            // Adding the table to the DataSet is what lets later lookups by name find it. A second
            // table with this name would throw DuplicateNameException, which is why callers check
            // for null before creating one.
            project.DataSet.Tables.Add(result);

            return result;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted Select filter literal: a'b
        /// becomes a''b. Null stays null and interpolates as an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value?.Replace("'", "''");
        }

        internal static void AddNomenclatureVariableReference(Project project, int productId, string fieldName, Common.Variable variable)
        {
            DataTable variableReferencesTable = project.DataSet.Tables["NomenclatureVariableReferences"];
            if (variableReferencesTable == null)
                //создаем ее, если ее нет
                variableReferencesTable = CreateNomenclatureVariableReferencesTable(project);

            var rows = variableReferencesTable.Select($"ProductId = {productId} AND FieldName = '{EscapeFilterValue(fieldName)}'");
            // Exactly one match is updated in place; otherwise a new row is appended with the pair
            // and the variable name.
            if (rows.Length == 1)
            {
                //если ссылка на переменную для пары Id/поле уже была, 
                rows[0]["VariableName"] = variable.Name;
                //обновляем ее
                return;
            }

            var newRow = variableReferencesTable.NewRow();
            newRow["ProductId"] = productId;
            newRow["FieldName"] = fieldName;
            newRow["VariableName"] = variable.Name;
            variableReferencesTable.Rows.Add(newRow);
        }

        internal static DataRow GetVariableDataRowFromVariableReferencesTable(Project project, int productId, string fieldName)
        {
            DataTable variableReferencesTable = project.DataSet.Tables["NomenclatureVariableReferences"];
            if (variableReferencesTable == null)
                //создаем ее, если ее нет
                variableReferencesTable = CreateNomenclatureVariableReferencesTable(project);

            var rows = variableReferencesTable.Select($"ProductId = {productId} AND FieldName = '{EscapeFilterValue(fieldName)}'");
            // Returns null when the pair has no row or has more than one.
            return rows.Length == 1 ? rows[0] : null;
        }

        internal static void RemoveDataRowFromVariableReferencesTable(Project project, DataRow dr)
        {
            DataTable variableReferencesTable = project.DataSet.Tables["NomenclatureVariableReferences"];
            if (variableReferencesTable == null)
                //создаем ее, если ее нет
                variableReferencesTable = CreateNomenclatureVariableReferencesTable(project);

            variableReferencesTable.Rows.Remove(dr);
        }

        internal static void RemoveDataRowFromVariableReferencesTable(Common.Variable variable, Project project)
        {
            DataTable variableReferencesTable = project.DataSet.Tables["NomenclatureVariableReferences"];
            if (variableReferencesTable == null)
                //создаем ее, если ее нет
                variableReferencesTable = CreateNomenclatureVariableReferencesTable(project);

            // Matches every row that refers to the variable, whatever its product and field.
            var rows = variableReferencesTable.Select($"VariableName = '{EscapeFilterValue(variable.Name)}'");
            if (rows.Length == 0) return;
            
            // Looping over the array returned by Select, rather than the Rows collection, lets
            // rows be removed inside the loop.
            foreach (DataRow dataRow in rows)
            {
                variableReferencesTable.Rows.Remove(dataRow);
            }
        }
    }
}
