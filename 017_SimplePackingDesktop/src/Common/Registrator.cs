/*
 * Counts portions, boxes and pallets and keeps their weights. The constructor reads the starting
 * values from the project's system variables, and Update writes them back after every change. Each
 * registration first takes a Snapshot of the counts and of every counter value, and adds the item
 * to m_items once it is applied. Cancel restores that snapshot. Closing a box or pallet has two
 * steps: Begin takes the snapshot, and Commit applies the change and records the item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Counts portions in the current box, boxes in the current pallet and closed pallets, with the box
    /// and pallet weights, and keeps them in the project's system variables and counters. Every
    /// registration remembers the state before it, so Cancel puts that state back.
    /// </summary>
    public class Registrator
    {
        /// <summary>
        /// One registered action with the counts as they were before it.
        /// </summary>
        public class RegistrationItem
        {
            public bool Portion { get; internal set; }
            public bool Box { get; internal set; }
            public bool Pallet { get; internal set; }
            public int PortionCount { get; internal set; }
            public int BoxCount { get; internal set; }
            public int PalletCount { get; internal set; }
            public decimal BoxWeight { get; internal set; }
            public decimal PalletWeight { get; internal set; }
            public decimal Weight { get; internal set; }
            /// <summary>
            /// The value of each counter before the action, keyed by the counter object. Cancel
            /// writes these back.
            /// </summary>
            internal Dictionary<Counter, decimal> CounterValues { get; set; }

            public override string ToString()
            {
                var kind = Portion ? "portion" : Box ? "box" : "pallet";
                // The counts come from before the action, so adding 1 gives the number of the unit
                // being registered. A PortionCount of 4 prints "portion 5".
                return $"{kind}: weight {Weight}, portion {PortionCount + 1}, box {BoxCount + 1}, pallet {PalletCount + 1}";
            }
        }

        private readonly Project m_project;
        /// <summary>
        /// Only applied items, oldest first. Last returns the newest one.
        /// </summary>
        private readonly List<RegistrationItem> m_items = new List<RegistrationItem>();

        public Registrator(Project project)
        {
            m_project = project;
            // A missing variable or a null value starts the count at 0.
            PortionCount = ToInt(m_project.PortionCount?.Value);
            BoxCount = ToInt(m_project.BoxCount?.Value);
            PalletCount = ToInt(m_project.ContainerCount?.Value);
            BoxWeight = ToDecimal(m_project.BoxWeight?.Value);
            PalletWeight = ToDecimal(m_project.ContainerWeight?.Value);
        }

        public int PortionCount { get; private set; }
        public int BoxCount { get; private set; }
        public int PalletCount { get; private set; }
        public decimal BoxWeight { get; private set; }
        public decimal PalletWeight { get; private set; }

        public RegistrationItem RegisterPortion(decimal weight)
        {
            // When a product is selected, its own counters advance instead of the general product
            // set. The Id is read from the row's "Id" column.
            IEnumerable<Counter> counters = m_project.SelectedProduct == null ? m_project.ProductCounters
                : m_project.GetOrCreateCountersForProduct(Convert.ToInt32(m_project.SelectedProduct["Id"]));
            // The snapshot is taken before anything changes, so Cancel can return to this exact
            // state.
            var item = Snapshot();
            item.Portion = true;
            item.Weight = weight;
            PortionCount++;
            // A portion adds to both running totals. Portions of 1.2 and 0.8 leave BoxWeight at
            // 2.0 and raise PalletWeight by 2.0.
            BoxWeight += weight;
            PalletWeight += weight;
            Count(counters);
            Count(m_project.OperatorCounters);
            m_items.Add(item);
            Update();
            return item;
        }

        /// <summary>
        /// Starts closing the box: the counts stay as they are while its label prints.
        /// CommitCloseBox finishes it, Cancel drops it.
        /// </summary>
        public RegistrationItem BeginCloseBox()
        {
            var item = Snapshot();
            item.Box = true;
            // Records the weight of the box being closed, taken before CommitCloseBox resets it.
            item.Weight = BoxWeight;
            return item;
        }

        /// <summary>
        /// The item must come from BeginCloseBox. Its snapshot is from that call, so Cancel
        /// restores the state at Begin.
        /// </summary>
        public void CommitCloseBox(RegistrationItem item)
        {
            BoxCount++;
            // Closing a box resets the portion count and box weight but keeps the pallet weight.
            PortionCount = 0;
            BoxWeight = 0m;
            Count(m_project.BoxCounters);
            m_items.Add(item);
            Update();
        }

        public RegistrationItem BeginClosePallet()
        {
            var item = Snapshot();
            item.Pallet = true;
            item.Weight = PalletWeight;
            return item;
        }

        public void CommitCloseContainter(RegistrationItem item)
        {
            // Closing a pallet resets every count and weight below it.
            PalletCount++;
            BoxCount = 0;
            PortionCount = 0;
            BoxWeight = 0m;
            PalletWeight = 0m;
            Count(m_project.ContainterCounters);
            m_items.Add(item);
            Update();
        }

        /// <summary>
        /// The last registered action, or null when there is nothing to cancel.
        /// </summary>
        public RegistrationItem Last() => m_items.LastOrDefault();

        /// <summary>
        /// Puts back the state from before the item. An item that was only begun changes nothing.
        /// </summary>
        public void Cancel(RegistrationItem item)
        {
            // Remove fails for an item that was only begun or was already cancelled, so cancelling
            // it again has no effect.
            if (item == null || !m_items.Remove(item))
                return;

            PortionCount = item.PortionCount;
            BoxCount = item.BoxCount;
            PalletCount = item.PalletCount;
            BoxWeight = item.BoxWeight;
            PalletWeight = item.PalletWeight;
            // Restores every counter captured in the snapshot, including those the action did not
            // move.
            foreach (var pair in item.CounterValues)
                pair.Key.Value = pair.Value;
            Update();
        }

        private RegistrationItem Snapshot()
        {
            // Gathers every set, including per-product runtime counters. Distinct keeps a counter
            // that is in several sets only once; ToDictionary would throw on a duplicate key.
            var counters = m_project.ProductCounters
                .Concat(m_project.RuntimeProductCounters?.Values.SelectMany(x => x) ?? Enumerable.Empty<Counter>())
                .Concat(m_project.BoxCounters)
                .Concat(m_project.ContainterCounters)
                .Concat(m_project.OperatorCounters)
                .Distinct();
            return new RegistrationItem
            {
                PortionCount = PortionCount,
                BoxCount = BoxCount,
                PalletCount = PalletCount,
                BoxWeight = BoxWeight,
                PalletWeight = PalletWeight,
                CounterValues = counters.ToDictionary(x => x, x => x.Value)
            };
        }

        /// <summary>
        /// Each counter moves by the value of its formula ('1' by default).
        /// </summary>
        private static void Count(IEnumerable<Counter> counters)
        {
            foreach (var counter in counters)
            {
                // An empty formula counts as "1". A formula "2" moves the counter by 2 per action.
                // Custom functions resolve through Formula.Functions.EvaluateFunction.
                var expression = new NCalc.Expression(string.IsNullOrWhiteSpace(counter.Formula) ? "1" : counter.Formula);
                expression.EvaluateFunction += Formula.Functions.EvaluateFunction;
                // If Convert cannot turn the result into a decimal it throws, and the counters
                // before it in the loop keep their new values.
                counter.Value += Convert.ToDecimal(expression.Evaluate(), CultureInfo.InvariantCulture);
            }
        }

        private void Update()
        {
            // Writes the counts back to the project variables. The pallet figures go to the
            // Container variables.
            SetValue(m_project.PortionCount, PortionCount);
            SetValue(m_project.BoxCount, BoxCount);
            SetValue(m_project.ContainerCount, PalletCount);
            SetValue(m_project.BoxWeight, BoxWeight);
            SetValue(m_project.ContainerWeight, PalletWeight);
        }

        private static void SetValue(Variable variable, decimal value)
        {
            // Variables the project lacks are skipped, so a project without them still counts in
            // memory.
            if (variable != null)
                variable.Value = value;
        }

        /// <summary>
        /// Uses the invariant culture, so stored text such as "2.5" parses the same on every
        /// machine.
        /// </summary>
        private static int ToInt(object value) => value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);

        private static decimal ToDecimal(object value) => value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
    }
}
