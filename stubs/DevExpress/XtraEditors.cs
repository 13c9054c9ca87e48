// Stand-in for DevExpress over Windows Forms: DevExpress.XtraEditors (forms, buttons, editors, message and input boxes), each on the real Windows Forms control.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>A component that gives editors a common look (LayoutControl is one).</summary>
    public partial interface IStyleController
    {
    }

    /// <summary>An editor whose value is read and set as EditValue (used by XtraInputBox).</summary>
    internal partial interface IEditValueHolder
    {
        object EditValue { get; set; }
    }

    /// <summary>Image and SVG image of a control part; Changed lets the owner show it.</summary>
    public partial class ImageOptions
    {
        private Image m_image;
        private SvgImage m_svgImage;
        private Size m_svgImageSize = Size.Empty;

        public event EventHandler Changed;

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; OnChanged(); }
        }

        public SvgImage SvgImage
        {
            get { return m_svgImage; }
            set { m_svgImage = value; OnChanged(); }
        }

        public Size SvgImageSize
        {
            get { return m_svgImageSize; }
            set { m_svgImageSize = value; OnChanged(); }
        }

        /// <summary>The image to show: Image, else the SVG image drawn at SvgImageSize.</summary>
        internal Image GetImage()
        {
            if (m_image != null)
                return m_image;
            if (m_svgImage != null && !m_svgImage.IsPlaceholder)
                return m_svgImage.Render(m_svgImageSize.IsEmpty ? new Size(16, 16) : m_svgImageSize);
            return null;
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class SimpleButtonImageOptions : ImageOptions
    {
        private ImageLocation m_location;
        private ImageAlignToText m_imageToTextAlignment;

        public ImageLocation Location
        {
            get { return m_location; }
            set { m_location = value; OnChanged(); }
        }

        public ImageAlignToText ImageToTextAlignment
        {
            get { return m_imageToTextAlignment; }
            set { m_imageToTextAlignment = value; OnChanged(); }
        }
    }

    public partial class FormIconOptions : ImageOptions
    {
        private Icon m_icon;

        public Icon Icon
        {
            get { return m_icon; }
            set { m_icon = value; OnChanged(); }
        }
    }

    /// <summary>A form (System.Windows.Forms.Form) with the DevExpress icon options.</summary>
    public partial class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions();
            IconOptions.Changed += (s, e) =>
            {
                if (IconOptions.Icon != null)
                    Icon = IconOptions.Icon;
                else if (IconOptions.GetImage() is Bitmap bmp)
                    Icon = Icon.FromHandle(bmp.GetHicon());
            };
            Appearance = new AppearanceObject();
            Appearance.Attach(this);
        }

        public FormIconOptions IconOptions { get; }

        public AppearanceObject Appearance { get; }
    }

    /// <summary>A user control (System.Windows.Forms.UserControl).</summary>
    public partial class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Attach(this);
        }

        public AppearanceObject Appearance { get; }
    }

    /// <summary>A button (System.Windows.Forms.Button) with appearance and image options.</summary>
    public partial class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new AppearanceObject();
            Appearance.Attach(this);
            ImageOptions = new SimpleButtonImageOptions();
            ImageOptions.Changed += (s, e) => ApplyImage();
        }

        public AppearanceObject Appearance { get; }

        public SimpleButtonImageOptions ImageOptions { get; }

        public IStyleController StyleController { get; set; }

        private void ApplyImage()
        {
            Image = ImageOptions.GetImage();
            switch (ImageOptions.ImageToTextAlignment)
            {
                case ImageAlignToText.TopCenter:
                case ImageAlignToText.TopLeft:
                case ImageAlignToText.TopRight:
                    TextImageRelation = TextImageRelation.ImageAboveText;
                    break;
                case ImageAlignToText.BottomCenter:
                case ImageAlignToText.BottomLeft:
                case ImageAlignToText.BottomRight:
                    TextImageRelation = TextImageRelation.TextAboveImage;
                    break;
                case ImageAlignToText.RightTop:
                case ImageAlignToText.RightCenter:
                case ImageAlignToText.RightBottom:
                    TextImageRelation = TextImageRelation.TextBeforeImage;
                    break;
                case ImageAlignToText.LeftTop:
                case ImageAlignToText.LeftCenter:
                case ImageAlignToText.LeftBottom:
                    TextImageRelation = TextImageRelation.ImageBeforeText;
                    break;
                default:
                    // Every ImageLocation other than MiddleCenter puts the image left of the text
                    // here, unlike DevExpress, which places it at the chosen location, such as
                    // TopCenter.
                    TextImageRelation = ImageOptions.Location == ImageLocation.MiddleCenter
                        ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
                    ImageAlign = ImageOptions.Location == ImageLocation.MiddleCenter
                        ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
                    break;
            }
        }
    }

    /// <summary>A toggle button (System.Windows.Forms.CheckBox shown as a button).</summary>
    public partial class CheckButton : CheckBox
    {
        public CheckButton()
        {
            Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
        }
    }

    /// <summary>A label (System.Windows.Forms.Label) with appearance.</summary>
    public partial class LabelControl : Label
    {
        private ImageAlignToText m_imageAlignToText;

        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) =>
            {
                Appearance.ApplyTo(this);
                if (Appearance.Options.UseTextOptions)
                    TextAlign = Appearance.TextOptions.ToContentAlignment();
                ApplyImage();
            };
        }

        public new AppearanceObject Appearance { get; }

        /// <summary>Where Appearance.Image stands beside the text (left or right of it).</summary>
        public ImageAlignToText ImageAlignToText
        {
            get { return m_imageAlignToText; }
            set { m_imageAlignToText = value; ApplyImage(); }
        }

        private void ApplyImage()
        {
            Image = Appearance.Image;
            if (Image == null)
                return;
            // Top and bottom alignments put the image at the left here, unlike DevExpress, which
            // places it above or below the text.
            bool right = m_imageAlignToText >= ImageAlignToText.RightTop && m_imageAlignToText <= ImageAlignToText.RightBottom;
            ImageAlign = right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            Padding = right ? new Padding(0, 0, Image.Width + 4, 0) : new Padding(Image.Width + 4, 0, 0, 0);
        }

        public IStyleController StyleController { get; set; }
    }

    public partial class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    /// <summary>
    /// A link label (System.Windows.Forms.LinkLabel); Text takes the "&lt;href=URL&gt;caption&lt;/href&gt;" markup.
    /// </summary>
    public partial class HyperlinkLabelControl : LinkLabel
    {
        private static readonly Regex s_href = new Regex("<href=([^>]*)>(.*?)</href>");

        public HyperlinkLabelControl()
        {
            AutoSize = true;
            LinkClicked += (s, e) =>
            {
                HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Link = (string)e.Link.LinkData, Text = base.Text });
            };
        }

        public event HyperlinkClickEventHandler HyperlinkClick;

        public IStyleController StyleController { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                Links.Clear();
                Match m = s_href.Match(value ?? string.Empty);
                if (!m.Success)
                {
                    base.Text = value;
                    return;
                }
                // Only the first href tag becomes a link, and any other markup stays as plain
                // text, unlike DevExpress, which turns every href in Text into a link.
                string text = value.Substring(0, m.Index) + m.Groups[2].Value + value.Substring(m.Index + m.Length);
                base.Text = text;
                Links.Clear();
                Links.Add(m.Index, m.Groups[2].Value.Length, m.Groups[1].Value);
            }
        }
    }

    /// <summary>A one-line text editor (System.Windows.Forms.TextBox).</summary>
    public partial class TextEdit : TextBox, IEditValueHolder
    {
        public TextEdit()
        {
            Properties = CreateProperties();
            Properties.Appearance.Attach(this);
            Properties.Changed += (s, e) => ApplyProperties();
            TextChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        internal virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        public RepositoryItemTextEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// EditValue is always the Text string here, so setting the number 5 reads back as the
        /// string "5", unlike DevExpress, which keeps the assigned object until the user edits it.
        /// </summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : Convert.ToString(value); }
        }

        /// <summary>
        /// Only PasswordChar and ReadOnly are applied, so MaskSettings and NullText have no effect
        /// on input or display here, unlike DevExpress, which masks the input and shows NullText
        /// when the editor is empty.
        /// </summary>
        protected virtual void ApplyProperties()
        {
            PasswordChar = Properties.PasswordChar;
            ReadOnly = Properties.ReadOnly;
        }
    }

    /// <summary>A multi-line text editor (a multi-line TextBox).</summary>
    public partial class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    /// <summary>A number editor (System.Windows.Forms.NumericUpDown); no limits unless MinValue &lt; MaxValue.</summary>
    public partial class SpinEdit : NumericUpDown, IEditValueHolder
    {
        public SpinEdit()
        {
            Properties = new RepositoryItemSpinEdit();
            Properties.Appearance.Attach(this);
            Properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
            ValueChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public RepositoryItemSpinEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return Value; }
            set { Value = value == null ? 0m : Convert.ToDecimal(value); }
        }

        /// <summary>The value, held inside the limits as DevExpress does (NumericUpDown would throw).</summary>
        public new decimal Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        private void ApplyProperties()
        {
            bool limited = Properties.MinValue < Properties.MaxValue;
            decimal value = base.Value;
            Minimum = limited ? Properties.MinValue : decimal.MinValue;
            Maximum = limited ? Properties.MaxValue : decimal.MaxValue;
            Value = value;
            Increment = Properties.Increment;
            DecimalPlaces = Properties.DecimalPlaces;
            // NumericUpDown.ReadOnly only blocks typing, so the spin buttons still change the
            // value, unlike a read-only DevExpress SpinEdit, whose value stays fixed.
            ReadOnly = Properties.ReadOnly;
        }
    }

    /// <summary>A check box (System.Windows.Forms.CheckBox); Properties.Caption is its text.</summary>
    public partial class CheckEdit : CheckBox, IEditValueHolder
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit();
            Properties.Appearance.Attach(this);
            // Only Caption is applied here, so ReadOnly leaves the box clickable, unlike
            // DevExpress, where a read-only CheckEdit cannot be toggled.
            Properties.Changed += (s, e) => Text = Properties.Caption;
            CheckedChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public RepositoryItemCheckEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool b && b; }
        }
    }

    /// <summary>A drop-down list (System.Windows.Forms.ComboBox) showing Properties.Items.</summary>
    public partial class ComboBoxEdit : ComboBox, IEditValueHolder
    {
        private bool m_filling;

        public ComboBoxEdit()
            : this(new RepositoryItemComboBox())
        {
        }

        internal ComboBoxEdit(RepositoryItemComboBox properties)
        {
            Properties = properties;
            Properties.Appearance.Attach(this);
            Properties.Appearance.ApplyTo(this);
            Properties.Changed += (s, e) => ApplyProperties();
            Properties.Items.Changed += (s, e) => FillItems();
            ApplyProperties();
            FillItems();
            SelectedIndexChanged += (s, e) =>
            {
                if (m_filling)
                    return;
                Properties.RaiseSelectedIndexChanged(this);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            };
            TextChanged += (s, e) =>
            {
                if (!m_filling && DropDownStyle != ComboBoxStyle.DropDownList && SelectedIndex < 0)
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public RepositoryItemComboBox Properties { get; }

        public IStyleController StyleController { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return SelectedIndex >= 0 ? SelectedItem : (DropDownStyle == ComboBoxStyle.DropDownList ? null : Text); }
            set
            {
                // With a drop-down list, a value that is not in Items clears the selection, and
                // EditValue then reads back null. DevExpress keeps any assigned EditValue and
                // shows it even when it is not an item.
                int index = value == null ? -1 : Items.IndexOf(value);
                if (index >= 0 || DropDownStyle == ComboBoxStyle.DropDownList || value == null)
                    SelectedIndex = index;
                if (index < 0 && DropDownStyle != ComboBoxStyle.DropDownList)
                    Text = value == null ? string.Empty : Convert.ToString(value);
            }
        }

        private void ApplyProperties()
        {
            DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            // A read-only combo box stays enabled and can still be changed here, and
            // AllowDropDownWhenReadOnly False disables it outright. DevExpress keeps the value
            // fixed when read-only and, with False, only stops the drop-down from opening.
            Enabled = !Properties.ReadOnly || Properties.AllowDropDownWhenReadOnly != DefaultBoolean.False;
        }

        private void FillItems()
        {
            object selected = SelectedItem;
            m_filling = true;
            try
            {
                BeginUpdate();
                Items.Clear();
                foreach (object item in Properties.Items)
                    Items.Add(item);
                EndUpdate();
            }
            finally
            {
                m_filling = false;
            }
            int index = selected == null ? -1 : Items.IndexOf(selected);
            if (index != SelectedIndex)
                SelectedIndex = index;
        }
    }

    /// <summary>A look-up editor (a ComboBox bound to Properties.DataSource); EditValue is the row, or its ValueMember.</summary>
    public partial class LookUpEdit : ComboBox, IEditValueHolder
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemLookUpEdit();
            Properties.Appearance.Attach(this);
            Properties.Changed += (s, e) => ApplyProperties();
            SelectedIndexChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public RepositoryItemLookUpEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue; }
            set
            {
                m_pendingEditValue = value;
                if (value == null)
                    SelectedIndex = -1;
                else if (string.IsNullOrEmpty(ValueMember))
                    SelectedItem = value;
                else
                    SelectedValue = value;
            }
        }

        /// <summary>
        /// Only DataSource, DisplayMember and ValueMember are used, so Columns and ReadOnly are
        /// ignored and the list shows one text per row. DevExpress shows the listed columns in its
        /// drop-down and blocks changes when read-only.
        /// </summary>
        private void ApplyProperties()
        {
            if (!ReferenceEquals(DataSource, Properties.DataSource))
                DataSource = Properties.DataSource;
            DisplayMember = Properties.DisplayMember ?? string.Empty;
            ValueMember = Properties.ValueMember ?? string.Empty;
        }
    }

    /// <summary>A progress bar (System.Windows.Forms.ProgressBar).</summary>
    public partial class ProgressBarControl : ProgressBar, IEditValueHolder
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItemProgressBar();
            Properties.Changed += (s, e) =>
            {
                Minimum = Properties.Minimum;
                Maximum = Properties.Maximum;
                Step = Properties.Step;
            };
        }

        public RepositoryItemProgressBar Properties { get; }

        public IStyleController StyleController { get; set; }

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public object EditValue
        {
            get { return Value; }
            set { Position = value == null ? 0 : Convert.ToInt32(value); }
        }
    }

    /// <summary>A list box (System.Windows.Forms.ListBox).</summary>
    public partial class ListBoxControl : ListBox
    {
        public IStyleController StyleController { get; set; }

        public int ItemCount
        {
            get { return Items.Count; }
        }
    }

    /// <summary>A captioned group (System.Windows.Forms.GroupBox).</summary>
    public partial class GroupControl : GroupBox, ISupportInitialize
    {
        public GroupControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Attach(this);
            // AppearanceCaption is never applied to the caption here, unlike DevExpress, where it
            // sets the caption's font and colors.
            AppearanceCaption = new AppearanceObject();
        }

        public AppearanceObject Appearance { get; }

        public AppearanceObject AppearanceCaption { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A panel (System.Windows.Forms.Panel).</summary>
    public partial class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>One side of a SplitContainerControl (a Panel).</summary>
    public partial class SplitGroupPanel : Panel, ISupportInitialize
    {
        private readonly SplitContainer m_split;
        private readonly bool m_first;

        internal SplitGroupPanel(SplitContainer split, bool first)
        {
            m_split = split;
            m_first = first;
            Dock = DockStyle.Fill;
            Appearance = new AppearanceObject();
            Appearance.Attach(this);
        }

        public AppearanceObject Appearance { get; }

        /// <summary>The smallest size of this side (the SplitContainer's Panel1MinSize or Panel2MinSize).</summary>
        public int MinSize
        {
            get { return m_first ? m_split.Panel1MinSize : m_split.Panel2MinSize; }
            set
            {
                if (m_first)
                    m_split.Panel1MinSize = value;
                else
                    m_split.Panel2MinSize = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Two panels with a splitter between them (a System.Windows.Forms.SplitContainer inside).</summary>
    public partial class SplitContainerControl : Control, ISupportInitialize
    {
        private readonly SplitContainer m_split = new SplitContainer { Dock = DockStyle.Fill };
        private int m_splitterPosition = -1;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel(m_split, true);
            Panel2 = new SplitGroupPanel(m_split, false);
            m_split.Panel1.Controls.Add(Panel1);
            m_split.Panel2.Controls.Add(Panel2);
            Controls.Add(m_split);
        }

        public SplitGroupPanel Panel1 { get; }

        public SplitGroupPanel Panel2 { get; }

        public int SplitterPosition
        {
            get { return m_split.SplitterDistance; }
            set { m_splitterPosition = value; ApplySplitterPosition(); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitterPosition();
        }

        private void ApplySplitterPosition()
        {
            int size = m_split.Orientation == Orientation.Vertical ? m_split.Width : m_split.Height;
            if (m_splitterPosition > 0 && m_splitterPosition < size - m_split.SplitterWidth)
                m_split.SplitterDistance = m_splitterPosition;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ApplySplitterPosition();
        }
    }

    /// <summary>Message boxes (hands on to System.Windows.Forms.MessageBox).</summary>
    public partial class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }

    public partial class XtraInputBoxArgs
    {
        public string Prompt { get; set; }
        public object DefaultResponse { get; set; }

        /// <summary>The editor shown in the box (one of the XtraEditors editors); a TextEdit when none is set.</summary>
        public Control Editor { get; set; }
    }

    /// <summary>A modal input box: prompt, editor, OK and Cancel. Show returns the editor's value, or null on Cancel.</summary>
    public static partial class XtraInputBox
    {
        public static object Show(XtraInputBoxArgs args)
        {
            Control editor = args.Editor ?? new TextEdit();
            var holder = (IEditValueHolder)editor;
            if (args.DefaultResponse != null)
                holder.EditValue = args.DefaultResponse;

            using (var form = new XtraForm())
            {
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(360, 120);

                var prompt = new Label { Text = args.Prompt, Location = new Point(12, 12), AutoSize = true };
                editor.Location = new Point(12, 40);
                editor.Width = 336;
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 80) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 80) };
                form.Controls.AddRange(new[] { prompt, editor, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                DialogResult result = form.ShowDialog();
                form.Controls.Remove(editor);
                return result == DialogResult.OK ? holder.EditValue : null;
            }
        }
    }

    /// <summary>An open-file dialog (hands on to System.Windows.Forms.OpenFileDialog).</summary>
    public partial class XtraOpenFileDialog : Component
    {
        public XtraOpenFileDialog()
        {
        }

        public XtraOpenFileDialog(IContainer container)
        {
            container.Add(this);
        }

        public string Filter { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;

        public DialogResult ShowDialog()
        {
            using (var dlg = new OpenFileDialog { Filter = Filter, FileName = FileName })
            {
                DialogResult result = dlg.ShowDialog();
                FileName = dlg.FileName;
                return result;
            }
        }
    }

    /// <summary>A folder dialog (hands on to System.Windows.Forms.FolderBrowserDialog).</summary>
    public partial class XtraFolderBrowserDialog : Component
    {
        public XtraFolderBrowserDialog()
        {
        }

        public XtraFolderBrowserDialog(IContainer container)
        {
            container.Add(this);
        }

        public string SelectedPath { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;

        public DialogResult ShowDialog()
        {
            using (var dlg = new FolderBrowserDialog { SelectedPath = SelectedPath, Description = Title })
            {
                DialogResult result = dlg.ShowDialog();
                SelectedPath = dlg.SelectedPath;
                return result;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Ellipsis, Combo, Close, Up, Down, OK, Plus, Minus, Delete, Search, Clear }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public partial class EditorButtonImageOptions : ImageOptions
    {
    }

    /// <summary>A button of an editor; Click fires when it is pressed.</summary>
    public partial class EditorButton
    {
        public EditorButton()
        {
            ImageOptions = new EditorButtonImageOptions();
        }

        public EditorButton(ButtonPredefines kind)
            : this()
        {
            Kind = kind;
        }

        /// <summary>
        /// Width, isLeft, the appearances, superTip and toolTipAnchor are dropped here, so a button
        /// has no width or side of its own, and Shortcut is stored but never presses it, unlike
        /// DevExpress.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed,
            SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, object superTip, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind;
            Caption = caption;
            Enabled = enabled;
            Visible = visible;
            ImageOptions = imageOptions ?? new EditorButtonImageOptions();
            Shortcut = shortcut;
            ToolTip = toolTip;
            Tag = tag;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public EditorButtonImageOptions ImageOptions { get; }
        public KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }

        public event EventHandler Click;

        internal void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton b in buttons)
                Add(b);
        }
    }

    /// <summary>The items of a combo box; Changed lets the editors that show them refill.</summary>
    public partial class ComboBoxItemCollection : System.Collections.ObjectModel.Collection<object>
    {
        internal event EventHandler Changed;

        public void AddRange(IEnumerable items)
        {
            foreach (object item in items)
                Items.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A column of a look-up editor's drop-down.</summary>
    public partial class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption, int width, DevExpress.Utils.FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment, DevExpress.Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            Visible = visible;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
    }

    public partial class LookUpColumnInfoCollection : System.Collections.ObjectModel.Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (LookUpColumnInfo c in columns)
                Add(c);
        }
    }

    /// <summary>
    /// An image viewer (System.Windows.Forms.PictureBox) over a list of images; a click on the left or right quarter
    /// shows the previous or next image.
    /// </summary>
    public partial class ImageSlider : PictureBox, ISupportInitialize
    {
        private int m_currentImageIndex = -1;

        public ImageSlider()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            Images = new ImageCollection(this);
        }

        public ImageCollection Images { get; }

        public Image CurrentImage
        {
            get { return m_currentImageIndex >= 0 && m_currentImageIndex < Images.Count ? Images[m_currentImageIndex] : null; }
        }

        public int CurrentImageIndex
        {
            get { return m_currentImageIndex; }
            set
            {
                m_currentImageIndex = value;
                Image = CurrentImage;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Navigation here is by clicking the outer quarters: on a 400-pixel-wide slider, a
            // click left of x 100 goes back and a click right of x 300 goes forward. DevExpress
            // shows navigation arrow buttons instead.
            if (e.X < Width / 4 && m_currentImageIndex > 0)
                CurrentImageIndex--;
            else if (e.X > Width * 3 / 4 && m_currentImageIndex < Images.Count - 1)
                CurrentImageIndex++;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public partial class ImageCollection : System.Collections.ObjectModel.Collection<Image>
        {
            private readonly ImageSlider m_owner;

            internal ImageCollection(ImageSlider owner)
            {
                m_owner = owner;
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                m_owner.CurrentImageIndex = -1;
            }

            protected override void InsertItem(int index, Image item)
            {
                base.InsertItem(index, item);
                if (m_owner.CurrentImageIndex < 0)
                    m_owner.CurrentImageIndex = 0;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>Mask settings of a text editor: values by name ("mask" holds a .NET numeric format such as N00).</summary>
    public partial class MaskSettings
    {
        private readonly System.Collections.Generic.Dictionary<string, object> m_values = new System.Collections.Generic.Dictionary<string, object>();

        internal event EventHandler Changed;

        public void Set(string name, object value)
        {
            m_values[name] = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public object Get(string name)
        {
            return m_values.TryGetValue(name, out object value) ? value : null;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor, shared by the editors made from it (in bars and grids too). Changed tells them to
    /// apply the settings again.
    /// </summary>
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        private bool m_readOnly;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
        }

        public event EventHandler Changed;

        public AppearanceObject Appearance { get; }

        public string Name { get; set; }

        public bool AutoHeight { get; set; } = true;

        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { m_readOnly = value; OnChanged(); }
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnChanged();
        }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        private char m_passwordChar;

        public RepositoryItemTextEdit()
        {
            MaskSettings = new DevExpress.XtraEditors.Mask.MaskSettings();
            MaskSettings.Changed += (s, e) => OnChanged();
            ContextImageOptions = new ImageOptions();
        }

        public DevExpress.XtraEditors.Mask.MaskSettings MaskSettings { get; }

        public ImageOptions ContextImageOptions { get; }

        public string NullText { get; set; }

        public char PasswordChar
        {
            get { return m_passwordChar; }
            set { m_passwordChar = value; OnChanged(); }
        }
    }

    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles m_textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
        }

        public EditorButtonCollection Buttons { get; }

        public TextEditStyles TextEditStyle
        {
            get { return m_textEditStyle; }
            set { m_textEditStyle = value; OnChanged(); }
        }
    }

    public partial class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal m_minValue;
        private decimal m_maxValue;
        private decimal m_increment = 1m;
        private bool m_isFloatValue = true;

        public RepositoryItemSpinEdit()
        {
            MaskSettings.Changed += (s, e) => OnChanged();
        }

        public decimal MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; OnChanged(); }
        }

        public decimal MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; OnChanged(); }
        }

        public decimal Increment
        {
            get { return m_increment; }
            set { m_increment = value; OnChanged(); }
        }

        public bool IsFloatValue
        {
            get { return m_isFloatValue; }
            set { m_isFloatValue = value; OnChanged(); }
        }

        /// <summary>Decimal places: from a numeric mask such as N00 or N2, else 2 for float values and 0 otherwise.</summary>
        internal int DecimalPlaces
        {
            get
            {
                // Only a mask of N followed by digits is read, so "N2" gives 2 places and "N00"
                // gives 0. Any other mask, such as F2, falls back to 2 or 0 here, while DevExpress
                // applies the whole mask.
                if (MaskSettings.Get("mask") is string mask && mask.StartsWith("N") && int.TryParse(mask.Substring(1), out int places))
                    return places;
                return m_isFloatValue ? 2 : 0;
            }
        }
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        private string m_caption = string.Empty;

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; OnChanged(); }
        }
    }

    public partial class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private DefaultBoolean m_allowDropDownWhenReadOnly = DefaultBoolean.Default;

        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection();
        }

        public ComboBoxItemCollection Items { get; }

        /// <summary>Fires with the editor whose selection changed as sender.</summary>
        public event EventHandler SelectedIndexChanged;

        public DefaultBoolean AllowDropDownWhenReadOnly
        {
            get { return m_allowDropDownWhenReadOnly; }
            set { m_allowDropDownWhenReadOnly = value; OnChanged(); }
        }

        internal void RaiseSelectedIndexChanged(object editor)
        {
            SelectedIndexChanged?.Invoke(editor, EventArgs.Empty);
        }
    }

    public partial class RepositoryItemLookUpEditBase : RepositoryItemButtonEdit
    {
        private object m_dataSource;
        private string m_displayMember;
        private string m_valueMember;

        public object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; OnChanged(); }
        }

        public string DisplayMember
        {
            get { return m_displayMember; }
            set { m_displayMember = value; OnChanged(); }
        }

        public string ValueMember
        {
            get { return m_valueMember; }
            set { m_valueMember = value; OnChanged(); }
        }
    }

    public partial class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public RepositoryItemLookUpEdit()
        {
            Columns = new LookUpColumnInfoCollection();
        }

        public LookUpColumnInfoCollection Columns { get; }
    }

    /// <summary>A look-up with a search box over a grid view in DevExpress; here the drop-down lists the rows.</summary>
    public partial class RepositoryItemSearchLookUpEdit : RepositoryItemLookUpEditBase
    {
        public DevExpress.XtraGrid.Views.Grid.GridView PopupView { get; set; }
    }

    public partial class RepositoryItemProgressBar : RepositoryItem
    {
        private int m_minimum;
        private int m_maximum = 100;
        private int m_step = 10;

        public int Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; OnChanged(); }
        }

        public int Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; OnChanged(); }
        }

        public int Step
        {
            get { return m_step; }
            set { m_step = value; OnChanged(); }
        }
    }

    public partial class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items)
                Add(item);
        }
    }
}
