using System.ComponentModel;
using Common;

namespace SimplePacking.Adapters
{
    /// <summary>
    /// What the property grid of the dynamic variables editor shows and edits of a dynamic variable.
    /// </summary>
    public class DynamicVariableAdapter
    {
        public DynamicVariableAdapter(DynamicVariable dynamicVariable)
        {
            DynamicVariable = dynamicVariable;
        }

        [Browsable(false)]
        public DynamicVariable DynamicVariable { get; }

        [DisplayName("Имя")]
        public string Name
        {
            get { return DynamicVariable.Name; }
            set { DynamicVariable.Name = value; }
        }

        [DisplayName("Формула")]
        public string Formula
        {
            get { return DynamicVariable.Formula; }
            set { DynamicVariable.Formula = value; }
        }
    }
}
