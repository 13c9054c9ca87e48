/*
 * Builds a symbol picker. Each name that SvgSymbolsService lists is loaded from its file into a
 * shape, drawn with ShapeSelectorForm.DrawIcon, and listed with its file path in Tag. Accept reads
 * that path again and closes with OK; Cancel leaves Data null.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common.Labels;
using DevExpress.Diagram.Core;
using DevExpress.XtraEditors;

namespace WelriLia
{
	/// <summary>
	/// Picks a handling symbol among the SVG symbols of the symbol service (the program's SvgSymbols
	/// folder and the user's); Data is the chosen file's content.
	/// </summary>
	public class ChooseManipulativeSymbolsDialog : XtraForm
	{
		private readonly ListView listView_Symbols;

		public ChooseManipulativeSymbolsDialog()
		{
			Text = "Манипуляционные знаки";
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(520, 460);
			MinimizeBox = false;
			MaximizeBox = false;

			var images = new ImageList { ImageSize = new Size(48, 48), ColorDepth = ColorDepth.Depth32Bit };
			listView_Symbols = new ListView { Name = "listView_Symbols", Dock = DockStyle.Fill, LargeImageList = images, MultiSelect = false, HideSelection = false };
			var service = new SvgSymbolsService("SimplePacking");
			// Icons and items share indices. An item is added only after its icon, so Images.Count
			// - 1 is that icon's index.
			foreach (var name in service.SvgSymbols())
			{
				var path = service.GetSvgSymbolFilePathByName(name);
				try
				{
					using (var stream = File.OpenRead(path))
						images.Images.Add(ShapeSelectorForm.DrawIcon(ShapeDescription.CreateSvgShape(name, name, stream)));
				}
				catch (Exception)
				{
					// A file that is no readable SVG is left out of the list.
					continue;
				}
				listView_Symbols.Items.Add(new ListViewItem(name, images.Images.Count - 1) { Tag = path });
			}
			// Double click and OK both go through Accept. There is no AcceptButton, so Enter does
			// not accept.
			listView_Symbols.DoubleClick += (s, e) => Accept();

			var okButton = new Button { Text = "OK", Width = 90 };
			var cancelButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			okButton.Click += (s, e) => Accept();
			Controls.Add(listView_Symbols);
			Controls.Add(buttons);
			CancelButton = cancelButton;
		}

		public byte[] Data { get; private set; }

		private void Accept()
		{
			if (listView_Symbols.SelectedItems.Count == 0)
				return;
			// The file is read when the user accepts, not when it is listed, so Data holds its
			// content as of that moment.
			Data = File.ReadAllBytes((string)listView_Symbols.SelectedItems[0].Tag);
			DialogResult = DialogResult.OK;
		}
	}
}
