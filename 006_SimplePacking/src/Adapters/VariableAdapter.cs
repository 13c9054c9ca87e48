/*
 * Property-grid adapters for the string, numeric and calculated numeric variable kinds. Each one
 * reads from and writes to the wrapped variable, so edits in the grid change the variable at once.
 * Each subclass adds the fields of its kind on top of the shared name.
 */
using System;
using System.ComponentModel;
using Common;

namespace SimplePacking.Adapters
{
    /// <summary>
    /// What the property grid of the variables editor shows and edits of a variable; every value is read from
    /// and written to the variable itself.
    /// </summary>
    public abstract class VariableAdapter
    {
        protected VariableAdapter(Variable variable)
        {
            Variable = variable;
        }

        /// <summary>
        /// Hidden from the grid; it lets code map the selected adapter back to its variable.
        /// </summary>
        [Browsable(false)]
        public Variable Variable { get; }

        [DisplayName("Имя")]
        public string Name
        {
            get { return Variable.Name; }
            set { Variable.Name = value; }
        }
    }

    public class StringVariableAdapter : VariableAdapter
    {
        public StringVariableAdapter(StringVariable variable) : base(variable)
        {
        }

        [DisplayName("Значение")]
        public string Value
        {
            // The cast throws if Value holds anything other than a string or null.
            get { return (string)Variable.Value; }
            set { Variable.Value = value; }
        }
    }

    public class NumericVariableAdapter : VariableAdapter
    {
        public NumericVariableAdapter(NumericVariable variable) : base(variable)
        {
        }

        /// <summary>
        /// Each constructor passes a NumericVariable, or a subclass of it, to the base. That is why
        /// this cast holds.
        /// </summary>
        private NumericVariable NumericVariable
        {
            get { return (NumericVariable)Variable; }
        }

        [DisplayName("Значение")]
        public decimal Value
        {
            // Convert.ToDecimal returns 0 when Value is null and converts other numeric types, so
            // the grid always shows a number.
            get { return Convert.ToDecimal(Variable.Value); }
            set { Variable.Value = value; }
        }

        [DisplayName("Знаков после запятой")]
        public int DecimalPlaces
        {
            get { return NumericVariable.DecimalPlaces; }
            set { NumericVariable.DecimalPlaces = value; }
        }

        [DisplayName("Минимальное значение")]
        public decimal MinValue
        {
            get { return NumericVariable.MinValue; }
            set { NumericVariable.MinValue = value; }
        }

        [DisplayName("Максимальное значение")]
        public decimal MaxValue
        {
            get { return NumericVariable.MaxValue; }
            set { NumericVariable.MaxValue = value; }
        }
    }

    /// <summary>
    /// Shows the numeric fields inherited from NumericVariableAdapter, plus the formula of the
    /// calculated variable.
    /// </summary>
    public class CalculatedNumericVariableAdapter : NumericVariableAdapter
    {
        public CalculatedNumericVariableAdapter(CalculatedNumericVariable variable) : base(variable)
        {
        }

        [DisplayName("Формула")]
        public string Formula
        {
            get { return ((CalculatedNumericVariable)Variable).Formula; }
            set { ((CalculatedNumericVariable)Variable).Formula = value; }
        }
    }
}
