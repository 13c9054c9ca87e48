/*
 * Hosts five table editors (operators, product types, containers, products, logs) as pages of one
 * stack panel and shows one page at a time by index. Each editor's change notifier is subscribed
 * to this control, which re-raises every row, column and cell event as its own, so outside
 * listeners need only one source. While a project is being attached to the editors, that
 * forwarding is switched off, so loading data raises no change events from this control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Common;
using SimplePacking.History;

namespace SimplePacking.DataBase {
  public class DatabaseEditorControl : UserControl, IDataSetChangedNotify {
    #region Fields
    /// <summary>
    /// These indices equal the order in which the constructor adds the editor panels, so reordering
    /// the panels means renumbering these constants too.
    /// </summary>
    public const int OperatorsTableIdx = 0;
    public const int ProductTypesTableIdx = 1;
    public const int TaraTableIdx = 2;
    public const int ProductsTableIdx = 3;
    public const int JournalTableIdx = 4;

    private IContainer components;
    private StackPanel stackPanel;

    private readonly OperatorsEditorEx m_operatorsEditor = new();
    private readonly ProductTypesEditorEx m_productTypesEditor = new();
    private readonly ContainersEditorEx m_containtersEditor = new();
    private readonly ProductsEditorEx m_productsEditor = new();
    private readonly LogsEditorEx m_logsEditor = new();

    /// <summary>
    /// Set only for the duration of AttachProject; every forwarding handler checks it and drops the
    /// event while it is true.
    /// </summary>
    private bool m_blockEvents;
    #endregion

    #region .ctor

    public DatabaseEditorControl() {
      InitializeComponent();

      stackPanel.Panels.Add(m_operatorsEditor);
      stackPanel.Panels.Add(m_productTypesEditor);
      stackPanel.Panels.Add(m_containtersEditor);
      stackPanel.Panels.Add(m_productsEditor);
      stackPanel.Panels.Add(m_logsEditor);

      // Must run after the panels are added so the index refers to a real page; 3 selects the
      // products editor, the fourth panel added.
      CurrentTableIndex = ProductsTableIdx;

      var dataSetChangedNotifys = new[] {
        m_operatorsEditor.ChangedNotify,
        m_productTypesEditor.ChangedNotify,
        m_containtersEditor.ChangedNotify,
        m_productsEditor.ChangedNotify,
        m_logsEditor.ChangedNotify
      }.ToList();

      // Every editor's notifier gets all eight handlers, so a change in any table reaches this
      // control's subscribers.
      dataSetChangedNotifys.ForEach(SubscribeToDataNotify);
    }

    private void SubscribeToDataNotify(IDataSetChangedNotify dataSetChangedNotify) {
      dataSetChangedNotify.CellChanged_Legacy += ChangedNotifyOnCellChanged_Legacy;
      dataSetChangedNotify.CellChanged += ChangedNotifyOnCellChanged;
      dataSetChangedNotify.RowAdded += ChangedNotifyOnRowAdded;
      dataSetChangedNotify.RowDeleted += ChangedNotifyOnRowDeleted;
      dataSetChangedNotify.RowChanged += ChangedNotifyOnRowChanged;
      dataSetChangedNotify.ColumnAdded += ChangedNotifyOnColumnAdded;
      dataSetChangedNotify.ColumnDeleted += ChangedNotifyOnColumnDeleted;
      dataSetChangedNotify.ColumnPropertiesChanged += ChangedNotifyOnColumnChanged;
    }

    /// <summary>
    /// Each forwarding handler re-raises with this control as sender instead of the editor, and
    /// does nothing when there are no subscribers or events are blocked.
    /// </summary>
    private void ChangedNotifyOnRowChanged(object sender, RowChangedEventArgs e) {
      if (RowChanged != null && !m_blockEvents) {
        RowChanged.Invoke(this, e);
      }
    }

    private void ChangedNotifyOnColumnChanged(object sender, ColumnPropertiesChangedArgs columnChangedArgs) {
      if (ColumnPropertiesChanged != null && !m_blockEvents) {
        ColumnPropertiesChanged.Invoke(this, columnChangedArgs);
      }
    }

    private void ChangedNotifyOnColumnDeleted(object sender, ColumnDeletedEventArgs columnEventArgs) {
      if (ColumnDeleted != null && !m_blockEvents) {
        ColumnDeleted.Invoke(this, columnEventArgs);
      }
    }

    private void ChangedNotifyOnRowDeleted(object sender, RowEventArgs rowEventArgs) {
      if (RowDeleted != null && !m_blockEvents) {
        RowDeleted.Invoke(this, rowEventArgs);
      }
    }

    private void ChangedNotifyOnColumnAdded(object sender, ColumnAddedEventArgs columnEventArgs) {
      if (ColumnAdded != null && !m_blockEvents) {
        ColumnAdded.Invoke(this, columnEventArgs);
      }
    }

    private void ChangedNotifyOnRowAdded(object sender, RowEventArgs rowEventArgs) {
      if (RowAdded != null && !m_blockEvents) {
        RowAdded.Invoke(this, rowEventArgs);
      }
    }

    private void ChangedNotifyOnCellChanged_Legacy(object sender, CellChangedEventArgs_Legacy cellChangedEventArgs) {
      if (CellChanged_Legacy != null && !m_blockEvents) {
        CellChanged_Legacy.Invoke(this, cellChangedEventArgs);
      }
    }

    private void ChangedNotifyOnCellChanged(object sender, CellChangedEventArgs cellChangedEventArgs) {
      if (CellChanged != null && !m_blockEvents) {
        CellChanged.Invoke(this, cellChangedEventArgs);
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// The control itself implements the notifier interface, so callers subscribe here rather than
    /// to the individual editors.
    /// </summary>
    public IDataSetChangedNotify DataSetChangedNotifier {
      get { return this; }
    }

    internal void AttachProject(Project currentProject) {
      // Blocking before the first editor loads means changes made while filling any table are not
      // forwarded.
      m_blockEvents = true;
      try {
        m_operatorsEditor.AttachProject(currentProject);
        m_productTypesEditor.AttachProject(currentProject);
        m_containtersEditor.AttachProject(currentProject);
        m_productsEditor.AttachProject(currentProject);
        m_logsEditor.AttachProject(currentProject);
      }
      finally {
        // Resetting in finally keeps forwarding from staying off for good if an editor throws
        // while attaching.
        m_blockEvents = false;
      }
    }

    /// <summary>
    /// Reads and writes the stack panel's page index directly; the TableIdx constants give the
    /// valid values.
    /// </summary>
    public int CurrentTableIndex { get { return stackPanel.CurrentIndex; } set { stackPanel.CurrentIndex = value; } }

    #endregion

    #region Interface implementation
    public event EventHandler<CellChangedEventArgs_Legacy>? CellChanged_Legacy;
    public event EventHandler<RowEventArgs>? RowAdded;
    public event EventHandler<RowEventArgs>? RowDeleted;
    public event EventHandler<ColumnAddedEventArgs>? ColumnAdded;
    public event EventHandler<ColumnDeletedEventArgs>? ColumnDeleted;
    public event EventHandler<ColumnPropertiesChangedArgs>? ColumnPropertiesChanged;
    public event EventHandler<CellChangedEventArgs>? CellChanged;
    public event EventHandler<RowChangedEventArgs> RowChanged;

    #endregion

    /// <summary>
    /// Designer components are released only on an explicit dispose, not during finalization.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      stackPanel = new StackPanel();
      this.SuspendLayout();
      // 
      // stackPanel
      // 
      stackPanel.CurrentIndex = -1;
      stackPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      stackPanel.Location = new System.Drawing.Point(0, 0);
      stackPanel.Name = "stackPanel";
      stackPanel.Size = new System.Drawing.Size(796, 453);
      stackPanel.TabIndex = 0;
      // 
      // DatabaseEditorControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(stackPanel);
      this.Name = "DatabaseEditorControl";
      this.Size = new System.Drawing.Size(796, 453);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
