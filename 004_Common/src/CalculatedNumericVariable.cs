/*
 * Gives a numeric variable a computed value: while Formula has text, every read of Value evaluates
 * it with NCalc and the shared formula functions and converts the result to decimal. With no
 * formula, Value and StoredValue both return what the base class holds.
 */
using System;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// A numeric variable whose value is the result of its Formula; without a formula it keeps the value given.
    /// </summary>
    public class CalculatedNumericVariable : NumericVariable
    {
        private string m_formula;

        public string Formula
        {
            get { return m_formula; }
            set
            {
                if (m_formula == value)
                {
                    return;
                }
                m_formula = value;
                OnPropertyChanged("Formula");
            }
        }

        public override object Value
        {
            get
            {
                if (string.IsNullOrWhiteSpace(m_formula))
                {
                    return base.Value;
                }
                var expression = new NCalc.Expression(m_formula);
                expression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                // A new expression is built on each read, so changed inputs show at once;
                // invariant culture makes a string result such as "1.5" convert the same
                // everywhere.
                return Convert.ToDecimal(expression.Evaluate(), CultureInfo.InvariantCulture);
            }
            // While a formula is set, an assigned value is stored but reads still return the
            // formula result until Formula is cleared.
            set { base.Value = value; }
        }

        protected override object StoredValue => base.Value;

        protected override string ElementName => "CalculatedNumeric";
    }
}
