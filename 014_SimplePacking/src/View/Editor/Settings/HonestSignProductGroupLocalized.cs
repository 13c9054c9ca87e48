/*
 * Pairs an HonestSignProductGroup with a display string, letting ISettingsView list groups by that
 * name while a selection still yields the product group object.
 */
using SimplePacking.Model.Common.Services.HonestSign;

namespace SimplePacking.View.Editor.Settings
{
    public class HonestSignProductGroupLocalized
    {
        public HonestSignProductGroup ProductGroup { get; }
        public string DisplayName { get; }

        public HonestSignProductGroupLocalized(HonestSignProductGroup productGroup, string displayName)
        {
            ProductGroup = productGroup;
            DisplayName = displayName;
        }
    }
}
