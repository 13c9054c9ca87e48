/*
 * Shows one observable collection at a time (variables, counters or dynamic variables) as a list
 * view with a property grid beside it, and keeps both in step with the collection. An
 * AttachCollection overload sets the mode, fills the list and subscribes to the collection's
 * changes. After that, the Add and Remove buttons and the context menu change only the collection,
 * and its CollectionChanged handlers add or remove the matching list items. Each list item carries
 * an adapter in its Tag, which is what the property grid edits. Its text is bound two-way to the
 * object's Name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using SimplePacking.Adapters;
using SimplePacking.Utils;
using System.Linq;
using Common;
using System;
using System.Collections.ObjectModel;
using Counter = Common.Counter;

namespace SimplePacking {
    public partial class VariableAndCounterEditorControl : UserControl {
        public VariableAndCounterEditorControl() {
            InitializeComponent();
        }

        /// <summary>
        /// When false, the default, button_Add_Click hides both weight items in the context menu.
        /// </summary>
        public bool AllowMinMaxVariables { get; set; }

        /// <summary>
        /// Holds whichever ObservableCollection the last AttachCollection call received, typed only
        /// as IList. m_mode records which element type it really has.
        /// </summary>
        private IList m_collection;
        /// <summary>
        /// Keeps the name bindings made for the current list items. DetachCollection clears it when
        /// another collection is attached.
        /// </summary>
        private readonly List<TwoWayPropertyBinding> m_bindings = new List<TwoWayPropertyBinding>();

        /// <summary>
        /// One of the three mode constants below. Every mode-dependent cast and branch in this
        /// class reads it, so it must always match the type behind m_collection.
        /// </summary>
        private int m_mode;
        private const int CounterMode = 1;
        private const int VariableMode = 0;
        private const int DynamicVariableMode = 2;

        private const string VariableNamePrefix = "Переменная";
        private const string CounterNamePrefix = "Счетчик";
        private const string DynamicVariablePrefix = "ДинПерем";
        private Project m_project;

        /// <summary>
        /// Undoes the subscription made by the previous AttachCollection. Returns early on the
        /// first attach, when nothing is held yet.
        /// </summary>
        private void DetachCollection() {
            if (m_collection == null) {
                return;
            }

            // The cast uses the old mode. This only works because every AttachCollection calls
            // this method before it changes m_mode.
            if (m_mode == CounterMode) {
                ((ObservableCollection<Counter>)m_collection).CollectionChanged -=
                    CounterCollectionOnCollectionChanged;
            }
            else if (m_mode == VariableMode) {
                ((ObservableCollection<Variable>)m_collection).CollectionChanged -=
                    VariableCollectionOnCollectionChanged;
            }
            else if (m_mode == DynamicVariableMode) {
                ((ObservableCollection<DynamicVariable>)m_collection).CollectionChanged -=
                    DynamicVariableCollectionOnCollectionChanged;
            }

            m_bindings.Clear();
        }

        /// <summary>
        /// Only this overload stores a project. The project is later used when a variable is
        /// removed; the other overloads leave m_project as it was.
        /// </summary>
        public void AttachCollection(ObservableCollection<Variable> collection, Project project) {
            m_project = project;

            DetachCollection();

            m_mode = VariableMode;

            m_collection = collection;

            listView.Items.Clear();
            // Fills the list from a snapshot. An unknown variable type throws in
            // AddVariableIntoList and stops the fill partway, before the subscription below.
            collection.ToList().ForEach(AddVariableIntoList);
            collection.CollectionChanged += VariableCollectionOnCollectionChanged;
            // Clears the grid, so an object from the previous collection is no longer shown.
            propertyGrid.SelectedObject = null;
        }

        public void AttachCollection(ObservableCollection<Counter> collection) {
            DetachCollection();

            m_mode = CounterMode;

            m_collection = collection;

            listView.Items.Clear();
            collection.ToList().ForEach(AddCounterIntoList);
            collection.CollectionChanged += CounterCollectionOnCollectionChanged;
            propertyGrid.SelectedObject = null;
        }

        public void AttachCollection(ObservableCollection<DynamicVariable> collection) {
            DetachCollection();

            m_mode = DynamicVariableMode;

            m_collection = collection;

            listView.Items.Clear();
            collection.ToList().ForEach(AddDynamicVariableIntoList);
            collection.CollectionChanged += DynamicVariableCollectionOnCollectionChanged;
            propertyGrid.SelectedObject = null;
        }

        private void AddDynamicVariableIntoList(DynamicVariable dynamicVariable) {
            // Dynamic variables reuse image 1, the numeric icon.
            var item = new ListViewItem(dynamicVariable.Name, 1);
            item.Tag = new DynamicVariableAdapter(dynamicVariable);
            m_bindings.Add(TwoWayPropertyBinding.Bind(dynamicVariable, "Name", item, "Text"));
            listView.Items.Add(item);

            // Refreshes the grid when this object changes outside it.
            dynamicVariable.PropertyChanged += Object_OnPropertyChanged;
        }

        private void DynamicVariableCollectionOnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs args) {
            // Only Add and Remove are handled; other collection actions leave the list unchanged.
            // The same holds for the two handlers below.
            if (args.Action == NotifyCollectionChangedAction.Add) {
                args.NewItems
                    .OfType<DynamicVariable>()
                    .ToList()
                    .ForEach(AddDynamicVariableIntoList);
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove) {
                // Finds each removed object's list item by comparing references through its
                // adapter. First throws if an object has no item, so each removed object is
                // expected to have been listed.
                args.OldItems
                    .OfType<DynamicVariable>()
                    .Select(v => listView.Items
                        .OfType<ListViewItem>()
                        .First(i => ((DynamicVariableAdapter)i.Tag).DynamicVariable == v))
                    .ToList()
                    .ForEach(i => listView.Items.Remove(i));
            }
        }

        private void VariableCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args) {
            if (args.Action == NotifyCollectionChangedAction.Add) {
                args.NewItems
                    .OfType<Variable>()
                    .ToList()
                    .ForEach(AddVariableIntoList);
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove) {
                args.OldItems
                    .OfType<Variable>()
                    .Select(v => listView.Items
                        .OfType<ListViewItem>()
                        .First(i => ((VariableAdapter)i.Tag).Variable == v))
                    .ToList()
                    .ForEach(i => listView.Items.Remove(i));
            }
        }

        private void CounterCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args) {
            if (args.Action == NotifyCollectionChangedAction.Add) {
                args.NewItems
                    .OfType<Counter>()
                    .ToList()
                    .ForEach(AddCounterIntoList);
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove) {
                args.OldItems
                    .OfType<Counter>()
                    .Select(v => listView.Items
                        .OfType<ListViewItem>()
                        .First(i => ((CounterAdapter)i.Tag).Counter == v))
                    .ToList()
                    .ForEach(i => listView.Items.Remove(i));
            }
        }

        /// <summary>
        /// Chooses the icon and adapter from the runtime type. The type tests run in order, and the
        /// first one that matches is used.
        /// </summary>
        private void AddVariableIntoList(Variable var) {
            VariableAdapter adapter;
            int imageIndex;

            if (var is StringVariable) {
                imageIndex = 0;
                adapter = new StringVariableAdapter((StringVariable)var);
            }
            else if (var is CalculatedNumericVariable) {
                imageIndex = 1;
                adapter = new CalculatedNumericVariableAdapter((CalculatedNumericVariable)var);
            }
            else if (var is NumericVariable) {
                imageIndex = 1;
                adapter = new NumericVariableAdapter((NumericVariable)var);
            }
            else {
                // Any other Variable subtype has no icon or adapter and is rejected.
                throw new ArgumentException(string.Format("\"{0}\" variable type has no image", var.GetType()));
            }

            var item = new ListViewItem(var.Name, imageIndex);
            item.Tag = adapter;
            m_bindings.Add(TwoWayPropertyBinding.Bind(var, "Name", item, "Text"));
            listView.Items.Add(item);

            var.PropertyChanged += Object_OnPropertyChanged;
        }

        /// <summary>
        /// Shared by every listed object. It redraws the grid so values changed elsewhere, such as
        /// a name, appear at once.
        /// </summary>
        private void Object_OnPropertyChanged(object sender, PropertyChangedEventArgs args) {
            propertyGrid.Refresh();
        }

        private void AddCounterIntoList(Counter counter) {
            var item = new ListViewItem(counter.Name, 1);
            item.Tag = new CounterAdapter(counter);
            m_bindings.Add(TwoWayPropertyBinding.Bind(counter, "Name", item, "Text"));
            listView.Items.Add(item);

            counter.PropertyChanged += Object_OnPropertyChanged;
        }


        /// <summary>
        /// None of the branches touches the list view directly. The collection's CollectionChanged
        /// handler adds the list item.
        /// </summary>
        private void button_Add_Click(object sender, System.EventArgs e) {
            if (m_mode == CounterMode) {
                m_collection.Add(new Common.Counter { Name = GetUniqueObjectName(CounterNamePrefix), Formula = "'1'", StartValue = 0.0m });
            }
            else if (m_mode == VariableMode) {
                // A weight item is offered only when min/max variables are allowed and no global
                // variable with that exact name exists yet. So the menu can add at most one of
                // each. The string item stays hidden because the designer sets it invisible.
                contextMenuItem_MaxWeight.Visible = AllowMinMaxVariables &&
                    !m_collection.OfType<Variable>()
                        .Any(x => x.Scope == VariableScope.GlobalScope && x.Name == "Максимальный вес");
                contextMenuItem_MinWeight.Visible = AllowMinMaxVariables && 
                                                    !m_collection.OfType<Variable>()
                                                        .Any(x => x.Scope == VariableScope.GlobalScope && x.Name == "Минимальный вес");
                // In variable mode, the actual add happens in the clicked menu item's handler.
                contextMenuStrip.Show(Cursor.Position);
            }
            else if (m_mode == DynamicVariableMode) {
                m_collection.Add(new DynamicVariable { Name = GetUniqueObjectName(DynamicVariablePrefix), Formula = "'1'" });
            }
        }

        private void contextMenuItem_String_Click(object sender, System.EventArgs e) {
            m_collection.Add(new Common.StringVariable { Name = GetUniqueObjectName(VariableNamePrefix) });
        }
        private void contextMenuItem_Numeric_Click(object sender, System.EventArgs e) {
            // New numeric variables get per-item scope. The weight variables below are global.
            m_collection.Add(new Common.NumericVariable { Name = GetUniqueObjectName(VariableNamePrefix), Scope = VariableScope.PerItemScope });
        }

        private string GetUniqueObjectName(string prefix) {
            // The search starts at Count + 1 and counts upward past names already taken. For
            // example, with 3 items where "Переменная 4" exists, the result is "Переменная 5".
            // Names of Variable, Counter and DynamicVariable items are compared.
            int i = m_collection.Count + 1;

            string result;
            while (true) {
                result = string.Format("{0} {1}", prefix, i);

                // All three element types are searched, so one method serves every mode even
                // though m_collection holds a single type.
                if (!m_collection.OfType<Variable>().Select(v => v.Name)
                        .Concat(m_collection.OfType<Counter>().Select(c => c.Name))
                        .Concat(m_collection.OfType<DynamicVariable>().Select(d => d.Name))
                        .Contains(result)) { 
                    break;
                }
                i++;
            }

            return result;
        }

        /// <summary>
        /// MultiSelect is off, so item 0 is the only selection. The grid edits the item's adapter
        /// from its Tag, not the model object itself.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, System.EventArgs e) {
            propertyGrid.SelectedObject = listView.SelectedItems.Count > 0 ? 
                listView.SelectedItems[0].Tag : null;
        }

        /// <summary>
        /// Remove is enabled only while the grid shows an object. button_Remove_Click relies on
        /// this when it reads SelectedItems[0].
        /// </summary>
        private void propertyGrid_SelectedObjectsChanged(object sender, System.EventArgs e) {
            button_Remove.Enabled = propertyGrid.SelectedObject != null;
        }

        /// <summary>
        /// Each branch unsubscribes the object from grid refreshes and then removes it from the
        /// collection. The Remove handler for that collection then deletes the list item.
        /// </summary>
        private void button_Remove_Click(object sender, System.EventArgs e) {
            if (m_mode == CounterMode) {
                var adapter = (CounterAdapter)listView.SelectedItems[0].Tag;
                adapter.Counter.PropertyChanged -= Object_OnPropertyChanged;
                m_collection.Remove(adapter.Counter);
            }
            else if (m_mode == VariableMode) {
                var variable = ((VariableAdapter)listView.SelectedItems[0].Tag).Variable;
                variable.PropertyChanged -= Object_OnPropertyChanged;
                m_collection.Remove(variable);

                // Uses the project stored by the variable overload of AttachCollection, and runs
                // after the variable has left the collection.
                Helpers.RemoveDataRowFromVariableReferencesTable(variable, m_project);
            }
            else if (m_mode == DynamicVariableMode) {
                var variable = ((DynamicVariableAdapter)listView.SelectedItems[0].Tag).DynamicVariable;
                variable.PropertyChanged -= Object_OnPropertyChanged;
                m_collection.Remove(variable);
            }
        }

        private void contextMenuItem_MinWeight_Click(object sender, EventArgs e) {
            // Uses the same fixed name and global scope that button_Add_Click checks before
            // showing this item.
            m_collection.Add(new CalculatedNumericVariable { Name = "Минимальный вес", Scope = VariableScope.GlobalScope});
        }

        private void contextMenuItem_MaxWeight_Click(object sender, EventArgs e) {
            m_collection.Add(new CalculatedNumericVariable { Name = "Максимальный вес", Scope = VariableScope.GlobalScope });
        }
    }
}
