/*
 * Supplies a modal property-grid editor for formula strings. It opens a formula editor dialog
 * built from the shared static Project and the property's compile options, and writes the edited
 * formula back only when the dialog returns OK.
 */
namespace Common.Formula.FormulaEditor
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Linq;
	using System.Windows.Forms.Design;

	public class FormulaUIEditor : UITypeEditor
	{
		public static Project Project;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService != null)
			{
				// The 'is var' pattern always matches, so the dialog opens even when the property
				// has no such attribute; a null attribute then falls back to CompileOptions.None.
				if (context.PropertyDescriptor.Attributes.OfType<CompileOptionsAttribute>().FirstOrDefault() is var attribute)
				{
					using (var form = new XtraFormulaEditorForm(Project, (string)value, attribute?.CompileOptions ?? NCalc.CompileOptions.None))
					{
						if (editorService.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
						{
							value = form.Formula;
						}
					}
				}
			}

			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;
	}
}
