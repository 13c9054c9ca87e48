/*
 * Extension methods on LabelTemplate: one collects the current values of its dynamic items into a
 * lookup keyed by the item, and three classify a template by the suffix of its name.
 */
using Common.Label;
using System.Collections.Generic;
using System.Linq;
namespace Common.Extensions
{
	public static class LabelTemplateExtensions
	{
		public static IDictionary<LabelItem, object> CalculateLabelItemValues(this LabelTemplate labelTemplate)
		{
			var dynamicItems = labelTemplate.Items.OfType<DynamicLabelItem>().Select(x => new { Key = (LabelItem)x, Value = (object)x.Value });
			var dynamicExItems = labelTemplate.Items.OfType<DynamicLabelItemEx>().Select(x => new { Key = (LabelItem)x, Value = (object)x.Value });

			// ToDictionary throws ArgumentException if the same item object appears twice in
			// Items.
			return dynamicItems.Concat(dynamicExItems).ToDictionary(x => x.Key, x => x.Value);
		}

		/// <summary>
		/// The suffix match is case-sensitive, so a name ending in "_Portion" is not a portion
		/// template.
		/// </summary>
		public static bool IsPortionTemplate(this LabelTemplate label)
		{
			return label.Name.EndsWith("_portion");
		}

		public static bool IsBoxTemplate(this LabelTemplate label)
		{
			return label.Name.EndsWith("_box");
		}

		public static bool IsPalletTemplate(this LabelTemplate label)
		{
			return label.Name.EndsWith("_container");
		}
	}
}
