/*
 * Shows one child control at a time out of a stack of panels that all fill the owner. Panels are
 * added through the nested collection, which makes each one a child of the owner, docks it to fill
 * and hides it. Setting the current index hides the previous panel and shows the chosen one, all
 * inside one suspended layout pass. The collection tracks the current index itself, so a removal
 * finds the shown panel again, and clearing disposes every panel and resets the index to -1.
 */
#region using

using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace SimplePacking;

/// <summary>
/// Split control into stack of panels. Only one panel can be visible
/// </summary>
public class StackPanel : UserControl
{
    /// <summary>
    ///     Collection of panels
    /// </summary>
    private readonly ControlCollection m_panels;

    private IContainer components;

    /// <summary>
    ///     Collection of panels
    /// </summary>
    public ControlCollection Panels => m_panels;

    /// <summary>
    ///     Current panel index
    /// </summary>
    public int CurrentIndex { get => Panels.CurrentIndex; set => Panels.CurrentIndex = value; }

    /// <summary>
    ///     C-tor
    /// </summary>
    public StackPanel()
    {
        InitializeComponent();
        // The collection gets this control as its owner, and every panel inserted later gets it as
        // Parent.
        m_panels = new(this);
    }

    /// <summary>
    ///     Cleanup
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleDimensions = new(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        DoubleBuffered = true;
        Font = new("Segoe UI", 9F);
        Name = "StackPanel";
        Size = new(175, 173);
        ResumeLayout(false);
    }

    /// <summary>
    ///     Panel collection
    /// </summary>
    public class ControlCollection : CollectionBase
    {
        private readonly Control m_owner;
        /// <summary>
        /// -1 means no panel is shown; any other value is a position in the inner list.
        /// </summary>
        private int m_currentIndex;

        /// <summary>
        ///     C-tor
        /// </summary>
        public ControlCollection(Control owner)
        {
            m_owner = owner;
            m_currentIndex = -1;
        }

        /// <summary>
        ///     Add panel control to the stack
        /// </summary>
        public int Add(Control control) => List.Add(control);

        /// <summary>
        /// Runs after List.Add has stored the control: the panel becomes a child of the owner,
        /// fills it, and stays hidden until CurrentIndex selects it.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            var control = (Control) value;
            control.Parent = m_owner;
            control.Dock = DockStyle.Fill;
            control.Visible = false;
        }

        /// <summary>
        ///     Clear collection
        /// </summary>
        protected override void OnClear()
        {
            // Each panel is detached from the owner and disposed while the inner list still holds
            // it, because the list is emptied only after OnClear returns.
            foreach (var control in InnerList.OfType<Control>())
            {
                control.Parent = null;
                control.Dispose();
            }

            m_currentIndex = -1;

            base.OnClear();
        }

        /// <summary>
        ///     Current panel index
        /// </summary>
        public int CurrentIndex
        {
            get => m_currentIndex;
            set
            {
                // Layout is suspended so that hiding the old panel and showing the new one are
                // laid out once, by ResumeLayout(true) at the end.
                m_owner.SuspendLayout();
                if (m_currentIndex != -1)
                {
                    var current = (Control) InnerList[m_currentIndex];
                    current.Visible = false;
                    current.SendToBack();
                }

                // The value must be -1 or a valid position, or the InnerList indexer below throws.
                // With three panels, setting 2 brings the third one to the front.
                m_currentIndex = value;
                if (m_currentIndex == -1)
                {
                    // -1 hides every panel, not only the previous one.
                    this.OfType<Control>().ToList()
                        .ForEach(c => { c.Visible = false; });
                }
                else
                {
                    var current = (Control) InnerList[m_currentIndex];
                    current.Visible = true;
                    current.BringToFront();
                }

                m_owner.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Removed panels are detached and hidden but not disposed, unlike on Clear.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            var control = (Control) value;
            control.Parent = null;
            control.Visible = false;
        }

        /// <summary>
        ///     Remove panel control from the stack
        /// </summary>
        public void Remove(Control control)
        {
            // The shown panel is captured before removal, because removal can shift its position.
            Control current = null;
            if (m_currentIndex != -1) current = (Control) List[m_currentIndex];

            List.Remove(control);

            if (current != null)
            {
                // The index is reset first so the setter does not read the old position, which may
                // now be out of range.
                m_currentIndex = -1;
                // With panels A, B, C and C shown at index 2, removing A makes C index 1, so the
                // setter gets 1. If the shown panel itself was removed, IndexOf returns -1 and all
                // panels are hidden.
                CurrentIndex = List.IndexOf(current);
            }
        }
    }
}
