/*
 * Offers the barcode type names found by reflection and hands back the chosen one through
 * SelectedBarcodeType. The OK button has no DialogResult, so OK, Enter through AcceptButton and a
 * double click all go through Accept, which closes only when an item is selected.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Labels;
using DevExpress.XtraEditors;

namespace WelriLia
{
	/// <summary>
	/// Picks a barcode symbology. The names are those of the barcode elements of Common.Labels.BarcodeLabels
	/// without the "BarcodeLabel" suffix, which is what Common.Labels.Utils.GetBarcodeLabel takes.
	/// </summary>
	public class BarcodeSelectorForm : XtraForm
	{
		private const string Suffix = "BarcodeLabel";
		private readonly ListBox listBox_Barcodes;

		public BarcodeSelectorForm()
		{
			Text = "Штрихкод";
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(320, 480);
			MinimizeBox = false;
			MaximizeBox = false;

			listBox_Barcodes = new ListBox { Name = "listBox_Barcodes", Dock = DockStyle.Fill };
			// Keeps concrete subclasses of BarcodeLabel that share QRCodeBarcodeLabel's namespace
			// and end in the suffix, then strips it: QRCodeBarcodeLabel becomes QRCode. The list
			// is sorted by name.
			listBox_Barcodes.Items.AddRange(typeof(BarcodeLabel).Assembly.GetTypes()
				.Where(x => !x.IsAbstract && x.IsSubclassOf(typeof(BarcodeLabel)) && x.Namespace == typeof(Common.Labels.BarcodeLabels.QRCodeBarcodeLabel).Namespace && x.Name.EndsWith(Suffix))
				.Select(x => x.Name.Substring(0, x.Name.Length - Suffix.Length))
				.OrderBy(x => x)
				.Cast<object>().ToArray());
			// When no type is found nothing is selected, so only Отмена can close the dialog.
			if (listBox_Barcodes.Items.Count > 0)
				listBox_Barcodes.SelectedIndex = 0;
			listBox_Barcodes.DoubleClick += (s, e) => Accept();

			var okButton = new Button { Text = "OK", Width = 90 };
			var cancelButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			okButton.Click += (s, e) => Accept();
			Controls.Add(listBox_Barcodes);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public string SelectedBarcodeType => listBox_Barcodes.SelectedItem as string;

		private void Accept()
		{
			// A double click or OK with no selection leaves the dialog open.
			if (SelectedBarcodeType != null)
				DialogResult = DialogResult.OK;
		}
	}
}
