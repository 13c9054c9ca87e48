/*
 * Answers the data lookups of formula functions for one project. Variables and counters are found
 * by set name and item name, fields are read from the selected product, product type, container or
 * operator row, and codes are taken from the codes table by batch id and position. An unknown set,
 * table or name throws ArgumentException, and a missing code position throws
 * IndexOutOfRangeException; each message starts with the function name and a line break. The
 * weight is the only state the resolver keeps itself, so formulas that read it get 0 until
 * SetWeight has been called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common.Formula;

namespace Common
{
    /// <summary>
    /// Answers the formula functions from the project of a marking page: variables and counters by
    /// set name, fields of the selected rows, the weight being registered and the marking codes.
    /// </summary>
    public class Resolver : IVariableResolver, IWeightResolver, IFieldResolver, ICRPTResolver
    {
        private readonly Project m_project;
        private decimal m_weight;

        public Resolver(Project project)
        {
            m_project = project;
        }

        public void SetWeight(decimal weight) => m_weight = weight;

        public decimal GetWeight() => m_weight;

        private IEnumerable<Variable> GetVariables(string group)
        {
            switch (group)
            {
                case Project.ProductSetName: return m_project.PortionVariables;
                case Project.BoxSetName: return m_project.BoxVariables;
                case Project.ContainterSetName: return m_project.ContainterVariables;
                case Project.OperatorSetName: return m_project.OperatorVariables;
                case Project.UserRequestSetName: return m_project.UserRequestVariables;
                // Null entries are filtered out because the name lookup in ResolveVariable reads
                // Name on every element.
                case Project.SystemSetName: return m_project.SystemVariables.Where(x => x != null);
            }
            // Only VARIABLE knows the nomenclature set; GetCounters has no such case and throws
            // for it.
            if (group == Project.NomenclatureSetName)
                return m_project.NomenclatureVariables;
            throw new ArgumentException($"VARIABLE\r\nНеизвестная группа: {group}");
        }

        private IEnumerable<Counter> GetCounters(string group)
        {
            switch (group)
            {
                case Project.ProductSetName:
                    // With a product selected, its own counters are used, looked up by the row's
                    // Id (a selected row with Id 5 gives the counters of product 5); with no
                    // selection the shared ProductCounters are used.
                    return m_project.SelectedProduct == null
                        ? m_project.ProductCounters
                        : m_project.GetOrCreateCountersForProduct(Convert.ToInt32(m_project.SelectedProduct["Id"]));
                case Project.BoxSetName: return m_project.BoxCounters;
                case Project.ContainterSetName: return m_project.ContainterCounters;
                case Project.OperatorSetName: return m_project.OperatorCounters;
                case Project.UserRequestSetName: return m_project.UserCounters;
            }
            throw new ArgumentException($"COUNTER\r\nНеизвестная группа: {group}");
        }

        public object ResolveVariable(string group, string name)
        {
            // Names are compared exactly, and when two items share a name the first one wins.
            var variable = GetVariables(group).FirstOrDefault(x => x.Name == name)
                ?? throw new ArgumentException($"VARIABLE\r\nПеременная не найдена: {group}/{name}");
            return variable.Value;
        }

        public object ResolveCounter(string group, string name)
        {
            var counter = GetCounters(group).FirstOrDefault(x => x.Name == name)
                ?? throw new ArgumentException($"COUNTER\r\nСчетчик не найден: {group}/{name}");
            return counter.Value;
        }

        public object ResolveDynamicVariable(string name)
        {
            var variable = m_project.DynamicVariables.FirstOrDefault(x => x.Name == name)
                ?? throw new ArgumentException($"DVAR\r\nДинамическая переменная не найдена: {name}");
            return variable.Value;
        }

        /// <summary>
        /// The table is one of НОМЕНКЛАТУРА, ТИПЫ_НОМЕНКЛАТУРЫ, ТАРА, ОПЕРАТОРЫ; the field is read from
        /// the row selected there.
        /// </summary>
        public object Resolve(string field, string table)
        {
            DataRow row;
            // Table names are upper-cased with the invariant culture, so "тара" matches ТАРА.
            switch (table.ToUpperInvariant())
            {
                case "НОМЕНКЛАТУРА": row = m_project.SelectedProduct; break;
                case "ТИПЫ_НОМЕНКЛАТУРЫ": row = m_project.SelectedProductType; break;
                case "ТАРА": row = m_project.SelectedTara; break;
                case "ОПЕРАТОРЫ": row = m_project.SelectedOperator; break;
                default: throw new ArgumentException($"FIELD\r\nНеизвестная таблица: {table}");
            }
            // With no row selected, an empty string is returned instead of an error, so formulas
            // still evaluate.
            if (row == null)
                return string.Empty;
            if (!row.Table.Columns.Contains(field))
                throw new ArgumentException($"FIELD\r\nПоле не найдено: {table}/{field}");
            // DBNull also becomes an empty string; any other value keeps its column type.
            return row[field] == DBNull.Value ? string.Empty : row[field];
        }

        /// <summary>
        /// The code with the given number (from 0) among the codes of marking table id.
        /// </summary>
        public string GetCode(int id, int number)
        {
            if (!m_project.DataSet.Tables.Contains(Project.HonestSignCodesTableName))
                throw new ArgumentException($"CRPTGET\r\nНет таблицы кодов");
            // The whole table is scanned on each call, and number counts in row order among one
            // batch's rows: with rows for ids 1, 2, 1, asking for id 1 and number 1 returns the
            // third row.
            var codes = m_project.DataSet.Tables[Project.HonestSignCodesTableName].AsEnumerable()
                .Where(x => Convert.ToInt32(x["HonestSignId"]) == id)
                .ToList();
            if (number < 0 || number >= codes.Count)
                throw new IndexOutOfRangeException($"CRPTGET\r\nКод №{number} отсутствует в таблице {id}");
            return (string)codes[number]["Code"];
        }
    }
}
