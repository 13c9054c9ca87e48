/*
 * Issue records produced by the project validator, one for a formula with errors and one for an
 * empty image item on a label template; DisplayName attributes supply the column captions.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using NCalc;
using SimplePacking.View.Base;

namespace SimplePacking.Utils
{
	public class BadFormulaIssue : IIssue
	{
		[DisplayName("Тип объекта")]
		public string ObjectType { get; set; }

		[DisplayName("Объект")]
		public string ObjectName { get; set; }

		[DisplayName("Ошибка")]
		public string Error { get; set; }
	}
	public class ImageLabelItemIsEmptyIssue : IIssue
	{
		[DisplayName("Шаблон этикетки")]
		public string LabelTemplateName { get; set; }

		[DisplayName("Поле")]
		public string LabelItemName { get; set; }
	}
}
