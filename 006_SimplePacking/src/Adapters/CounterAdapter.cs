/*
 * Exposes a counter's name, formula and start value to a property grid under Russian display
 * names. Every get and set goes straight to the wrapped Counter, so the adapter holds no state of
 * its own.
 */
using System.ComponentModel;
using Common;

namespace SimplePacking.Adapters
{
    /// <summary>
    /// What the property grid of the counters editor shows and edits of a counter.
    /// </summary>
    public class CounterAdapter
    {
        public CounterAdapter(Counter counter)
        {
            Counter = counter;
        }

        /// <summary>
        /// Hidden from the grid; it gives code that holds the adapter a way back to the wrapped
        /// counter.
        /// </summary>
        [Browsable(false)]
        public Counter Counter { get; }

        [DisplayName("Имя")]
        public string Name
        {
            get { return Counter.Name; }
            set { Counter.Name = value; }
        }

        [DisplayName("Формула")]
        public string Formula
        {
            get { return Counter.Formula; }
            set { Counter.Formula = value; }
        }

        [DisplayName("Начальное значение")]
        public decimal StartValue
        {
            get { return Counter.StartValue; }
            set { Counter.StartValue = value; }
        }
    }
}
