/*
 * Wraps an IScale for a combo box and shows its friendly name, or an empty string when no scale is
 * set.
 */
using Melvania.ScaleLib.Scale;

namespace SimplePackingDesktop
{
    class ScaleComboBoxItem
    {
        public IScale Scale { get; set; }

        public override string ToString()
        {
            if (Scale == null) return string.Empty;

            return Scale.GetFriendlyName();
        }
    }
}
