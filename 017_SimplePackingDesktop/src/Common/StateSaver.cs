/*
 * Keeps a project's working state in an XML file, one file per marking page. SaveState writes the
 * System, Counters, ProductCounters, Operator and Product elements. LoadState reads them back,
 * matching variables and counters by name and rows by Id. CounterSets names each counter set and
 * serves both methods, so a set written under one name is found under the same name on load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// Which marking page the state belongs to; each has its own file.
    /// </summary>
    public enum StateSaverMode
    {
        NODSE,
        Group,
        Products
    }

    /// <summary>
    /// Saves and loads the working state of a project between sessions: the system variables (counts
    /// and weights), the counters of every set and of every product, the selected operator and product.
    /// </summary>
    public class StateSaver
    {
        private readonly Project m_project;
        private readonly StateSaverMode m_mode;

        public StateSaver(Project project, StateSaverMode mode)
        {
            m_project = project;
            m_mode = mode;
        }

        /// <summary>
        /// The file name is lowercased, so mode Group gives "state_group.xml" in the SPD directory.
        /// </summary>
        public static string GetFileName(StateSaverMode mode) => Path.Combine(Utils.Utils.SPDDir, $"state_{mode}.xml".ToLowerInvariant());

        public string FileName => GetFileName(m_mode);

        /// <summary>
        /// Adding a pair here makes that set saved and loaded, because both directions look sets up
        /// by this name.
        /// </summary>
        private IEnumerable<KeyValuePair<string, IEnumerable<Counter>>> CounterSets()
        {
            yield return new KeyValuePair<string, IEnumerable<Counter>>(Project.ProductSetName, m_project.ProductCounters);
            yield return new KeyValuePair<string, IEnumerable<Counter>>(Project.BoxSetName, m_project.BoxCounters);
            yield return new KeyValuePair<string, IEnumerable<Counter>>(Project.ContainterSetName, m_project.ContainterCounters);
            yield return new KeyValuePair<string, IEnumerable<Counter>>(Project.OperatorSetName, m_project.OperatorCounters);
            yield return new KeyValuePair<string, IEnumerable<Counter>>(Project.UserRequestSetName, m_project.UserCounters);
        }

        public void SaveState()
        {
            // A null project name is stored as empty, matching the comparison in LoadState.
            var root = new XElement("State", new XAttribute("Project", m_project.Name ?? string.Empty));

            // Null entries are skipped. A null value is written as an empty string, which fails
            // TryParse on load and leaves the variable unchanged.
            root.Add(new XElement("System", m_project.SystemVariables
                .Where(x => x != null)
                .Select(x => new XElement("Variable", new XAttribute("Name", x.Name), Convert.ToString(x.Value, CultureInfo.InvariantCulture)))));

            // One element per counter, tagged with its set and name. The value is in invariant
            // form, so 12.5 is written as "12.5".
            root.Add(new XElement("Counters", CounterSets().SelectMany(set => set.Value.Select(c =>
                new XElement("Counter", new XAttribute("Set", set.Key), new XAttribute("Name", c.Name), c.Value.ToString(CultureInfo.InvariantCulture))))));

            // Per-product counters are keyed by product Id. A null dictionary gives an empty
            // element.
            root.Add(new XElement("ProductCounters", (m_project.RuntimeProductCounters ?? new Dictionary<int, List<Counter>>()).SelectMany(pair => pair.Value.Select(c =>
                new XElement("Counter", new XAttribute("ProductId", pair.Key), new XAttribute("Name", c.Name), c.Value.ToString(CultureInfo.InvariantCulture))))));

            // Only the Id of the selected row is stored, and nothing is written when no row is
            // selected.
            if (m_project.SelectedOperator != null)
                root.Add(new XElement("Operator", m_project.SelectedOperator["Id"]));
            if (m_project.SelectedProduct != null)
                root.Add(new XElement("Product", m_project.SelectedProduct["Id"]));

            // Creates the directory if it is missing. Save then overwrites any older file.
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            root.Save(FileName);
        }

        /// <summary>
        /// A missing file leaves the project as it is. State saved for another project is not applied.
        /// </summary>
        public void LoadState()
        {
            if (!File.Exists(FileName))
                return;

            var root = XElement.Load(FileName);
            // State from a project with another name is ignored as a whole.
            if ((string)root.Attribute("Project") != (m_project.Name ?? string.Empty))
                return;

            foreach (var element in root.Element("System")?.Elements("Variable") ?? Enumerable.Empty<XElement>())
            {
                var variable = m_project.SystemVariables.FirstOrDefault(x => x != null && x.Name == (string)element.Attribute("Name"));
                // Text that does not parse keeps the variable's current value.
                if (variable != null && decimal.TryParse(element.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
                    variable.Value = value;
            }

            foreach (var element in root.Element("Counters")?.Elements("Counter") ?? Enumerable.Empty<XElement>())
            {
                // An unknown set name yields the default pair, whose Value is null, so the element
                // is skipped.
                var set = CounterSets().FirstOrDefault(x => x.Key == (string)element.Attribute("Set")).Value;
                var counter = set?.FirstOrDefault(x => x.Name == (string)element.Attribute("Name"));
                // Unlike system variables, bad text here makes Parse throw. Values applied before
                // that remain.
                if (counter != null)
                    counter.Value = decimal.Parse(element.Value, CultureInfo.InvariantCulture);
            }

            foreach (var element in root.Element("ProductCounters")?.Elements("Counter") ?? Enumerable.Empty<XElement>())
            {
                // Missing per-product counters are created first, so saved values reach them. The
                // (int) cast throws if ProductId is missing.
                var counter = m_project.GetOrCreateCountersForProduct((int)element.Attribute("ProductId"))
                    .FirstOrDefault(x => x.Name == (string)element.Attribute("Name"));
                if (counter != null)
                    counter.Value = decimal.Parse(element.Value, CultureInfo.InvariantCulture);
            }

            // The nullable cast gives null when the element is absent.
            var operatorId = (int?)root.Element("Operator");
            // Needs the operators table to exist. If no row has the saved Id, the current operator
            // stays.
            if (operatorId.HasValue && m_project.DataSet.Tables.Contains(Project.OperatorsTableName))
                m_project.SelectedOperator = m_project.DataSet.Tables[Project.OperatorsTableName].AsEnumerable()
                    .FirstOrDefault(x => Convert.ToInt32(x["Id"]) == operatorId.Value) ?? m_project.SelectedOperator;

            var productId = (int?)root.Element("Product");
            // If no product row matches the saved Id, the current product stays selected.
            if (productId.HasValue)
                m_project.SelectedProduct = m_project.DataSet.Tables[Project.ProductsTableName].AsEnumerable()
                    .FirstOrDefault(x => Convert.ToInt32(x["Id"]) == productId.Value) ?? m_project.SelectedProduct;
        }
    }
}
