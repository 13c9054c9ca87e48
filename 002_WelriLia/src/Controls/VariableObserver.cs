/*
 * Shows the attached project's named values in a two-column details list. AttachProject moves the
 * CollectionChanged handler from the previous project's collections to the new one's, then fills
 * the list. Collections yields the same caption and collection pairs for subscribing,
 * unsubscribing and filling, so all three cover the same sets. Every change event clears the items
 * and groups and rebuilds them from scratch.
 */
using Common;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

namespace WelriLia.Controls
{
    /// <summary>
    /// Lists the project's variables, counters and dynamic variables with their current values,
    /// one group per set; the list is rebuilt whenever one of the collections changes.
    /// </summary>
    public class VariableObserver : UserControl
    {
        private readonly ListView listView_variables;
        private Project m_project;

        public VariableObserver()
        {
            listView_variables = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            listView_variables.Columns.Add("Имя", 150);
            listView_variables.Columns.Add("Значение", 120);
            Controls.Add(listView_variables);
        }

        public ListView ListView => listView_variables;

        public void AttachProject(Project project)
        {
            if (m_project != null)
            {
                // Detaching first stops a replaced project's collections from still calling Fill
                // on this control.
                Collections(m_project).ForEach(x => x.Item2.CollectionChanged -= Collection_CollectionChanged);
            }
            m_project = project;
            // With a null project nothing is subscribed, and Fill leaves the list empty.
            if (m_project != null)
            {
                Collections(m_project).ForEach(x => x.Item2.CollectionChanged += Collection_CollectionChanged);
            }
            Fill();
        }

        /// <summary>
        /// A new list is built on every call; its order is the order of the groups in the view.
        /// Fill casts each collection to IEnumerable, so an object that does not implement it there
        /// throws InvalidCastException.
        /// </summary>
        private static System.Collections.Generic.List<(string, INotifyCollectionChanged)> Collections(Project project)
        {
            return new System.Collections.Generic.List<(string, INotifyCollectionChanged)>
            {
                ("Порция", project.PortionVariables), ("Ящик", project.BoxVariables), ("Поддон", project.ContainterVariables),
                ("Оператор", project.OperatorVariables), ("Запрос", project.UserRequestVariables), ("Системные", project.SystemVariables),
                ("Счётчики порций", project.ProductCounters), ("Счётчики ящиков", project.BoxCounters), ("Счётчики поддонов", project.ContainterCounters),
                ("Счётчики операторов", project.OperatorCounters), ("Счётчики пользователя", project.UserCounters),
                ("Динамические", project.DynamicVariables),
            };
        }

        /// <summary>
        /// Any kind of change, whether add, remove, replace or reset, leads to a full rebuild
        /// rather than an edit of single rows.
        /// </summary>
        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Fill();
        }

        private void Fill()
        {
            // BeginUpdate and EndUpdate stop repainting while every row is removed and added
            // again.
            listView_variables.BeginUpdate();
            listView_variables.Items.Clear();
            // Groups are cleared along with the items so that repeated fills do not pile up
            // duplicate groups.
            listView_variables.Groups.Clear();
            if (m_project != null)
            {
                foreach (var (caption, collection) in Collections(m_project))
                {
                    var group = new ListViewGroup(caption);
                    listView_variables.Groups.Add(group);
                    // The collections carry no element type here, so each element is matched by
                    // its runtime type below.
                    foreach (var item in ((IEnumerable)collection).Cast<object>())
                    {
                        // Elements that are none of the three types are skipped. Tag keeps the
                        // source object on the row, and a null Value of a variable shows as an
                        // empty cell.
                        switch (item)
                        {
                            case Variable v:
                                listView_variables.Items.Add(new ListViewItem(new[] { v.Name, v.Value?.ToString() }, group) { Tag = v });
                                break;
                            case Counter c:
                                listView_variables.Items.Add(new ListViewItem(new[] { c.Name, c.Value.ToString() }, group) { Tag = c });
                                break;
                            case DynamicVariable d:
                                listView_variables.Items.Add(new ListViewItem(new[] { d.Name, d.Value?.ToString() }, group) { Tag = d });
                                break;
                        }
                    }
                }
            }
            listView_variables.EndUpdate();
        }
    }
}
