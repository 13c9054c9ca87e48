/*
 * Lists the stencil shapes as 48 x 48 icons. The dialog returns either the ShapeDescription picked
 * from the list or the bytes of an SVG file wrapped in a SymbolLabel. Both paths end with
 * DialogResult OK, and each sets only its own result: Accept sets SelectedShape, and the file path
 * clears it. Callers therefore tell the two cases apart by which property is non-null. DrawIcon is
 * shared with the handling-symbol dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Labels;
using DevExpress.Diagram.Core;
using DevExpress.XtraEditors;

namespace WelriLia
{
	/// <summary>
	/// Picks a shape of the stencils (Common.Labels.Utils.ShapeDescriptions) or, through "Из файла",
	/// an SVG picture, which comes back as a SymbolLabel.
	/// </summary>
	public class ShapeSelectorForm : XtraForm
	{
		private readonly ListView listView_Shapes;

		public ShapeSelectorForm()
		{
			Text = "Фигуры";
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(520, 460);
			MinimizeBox = false;
			MaximizeBox = false;

			var images = new ImageList { ImageSize = new Size(48, 48), ColorDepth = ColorDepth.Depth32Bit };
			listView_Shapes = new ListView { Name = "listView_Shapes", Dock = DockStyle.Fill, LargeImageList = images, MultiSelect = false, HideSelection = false };
			foreach (var shape in Common.Labels.Utils.ShapeDescriptions())
			{
				images.Images.Add(DrawIcon(shape));
				// Tag keeps the ShapeDescription so that Accept can return the object itself
				// rather than its name.
				listView_Shapes.Items.Add(new ListViewItem(shape.Name, images.Images.Count - 1) { Tag = shape });
			}
			listView_Shapes.DoubleClick += (s, e) => Accept();

			var okButton = new Button { Text = "OK", Width = 90 };
			var cancelButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };
			var fileButton = new Button { Text = "Из файла...", Width = 100 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(fileButton);
			okButton.Click += (s, e) => Accept();
			fileButton.Click += FileButton_Click;
			Controls.Add(listView_Shapes);
			Controls.Add(buttons);
			// There is no AcceptButton, so Enter does not pick a shape; OK and double click do.
			CancelButton = cancelButton;
		}

		public ShapeDescription SelectedShape { get; private set; }

		public SymbolLabel SymbolLabel { get; private set; }

		private void Accept()
		{
			// With no selection, Accept leaves the dialog open and SelectedShape unset.
			if (listView_Shapes.SelectedItems.Count == 0)
				return;
			SelectedShape = (ShapeDescription)listView_Shapes.SelectedItems[0].Tag;
			DialogResult = DialogResult.OK;
		}

		private void FileButton_Click(object sender, EventArgs e)
		{
			using (var dlg = new OpenFileDialog { Filter = "SVG (*.svg)|*.svg" })
			{
				// Cancelling the file dialog returns to this one with nothing set.
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					// The bytes are stored as read. Any read error is shown, and the dialog stays
					// open with SymbolLabel unset.
					SymbolLabel = new SymbolLabel { SymbolData = File.ReadAllBytes(dlg.FileName) };
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// Only SymbolLabel is set on this path, so callers can check SelectedShape == null
				// to detect a file.
				SelectedShape = null;
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// The shape drawn black on white into a 48 x 48 picture for the lists.
		/// </summary>
		internal static Bitmap DrawIcon(ShapeDescription shape)
		{
			// The shape goes into a 40 x 40 box inset 4 px on every side, since 4 + 40 + 4 = 48.
			// The caller owns the bitmap; the ImageLists here keep it for the icon.
			var bitmap = new Bitmap(48, 48);
			using (var graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				shape.Draw(graphics, new RectangleF(4, 4, 40, 40), Color.White, Color.Black, 1f);
			}
			return bitmap;
		}
	}
}
