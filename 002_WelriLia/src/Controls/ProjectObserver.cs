/*
 * Shows a project's products, containers and operators in three list views and keeps them in step
 * with the project's DataTables through their row and column events. AttachProject unhooks the
 * previous project's tables, hooks the new ones, fills the container and operator lists and sets
 * the first row of each as the project's selection. The product cache m_products is filled only by
 * FilterItemsByTemplate, and FilterItems rebuilds the product list from that cache using the
 * search box text. Choosing an item in a list writes the DataRow kept in its Tag back to the
 * project's selected product, container or operator.
 */
using Common;
using DevExpress.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WelriLia.Controls
{
    public partial class ProjectObserver : UserControl
    {
        /// <summary>
        /// Project whose tables are shown; null until AttachProject is given one.
        /// </summary>
        private Project m_project;
        private string m_nameTag = string.Empty;
        /// <summary>
        /// Product rows matching the current template; the product list is rebuilt from it, and row
        /// deletions in any watched table remove the row from it.
        /// </summary>
        private List<DataRow> m_products;
        /// <summary>
        /// Last template given to FilterItemsByTemplate; once set, any column change in a watched
        /// table reruns that filter.
        /// </summary>
        public Common.Label.Template m_currentTemplate;
        public ListView ListView_products => listView_products;
        public ProjectObserver()
        {
            InitializeComponent();
            m_products = new List<DataRow>();
        }
        public void AttachProject(Project project)
        {
            // Unhooks the old project's tables so their events stop touching these lists, and so
            // hooking the same tables again does not add the handlers twice.
            if(m_project != null)
            {
                var productsTable = m_project.DataSet.Tables["Products"];
                UnSubscribeToDataTable(productsTable);
                productsTable = m_project.DataSet.Tables["Containers"];
                UnSubscribeToDataTable(productsTable);
                productsTable = m_project.DataSet.Tables["Operators"];
                UnSubscribeToDataTable(productsTable);
                listView_operators.Items.Clear();
                listView_containers.Items.Clear();
                listView_products.Items.Clear();
            }
            // The product list and cache are cleared even when the new project is null, while the
            // container and operator lists are cleared only when a previous project existed.
            listView_products.Items.Clear();
            m_products.Clear();
            m_project = project;
            variableObserver.AttachProject(project);
            if(m_project != null)
            {
                // Product rows are not loaded here; they appear after FilterItemsByTemplate runs.
                var nomenclatureTable = m_project.DataSet.Tables["Products"];
                SubscribeToDataTable(nomenclatureTable);
                nomenclatureTable = m_project.DataSet.Tables["Containers"];
                SubscribeToDataTable(nomenclatureTable);
                var items = nomenclatureTable.AsEnumerable().Select(ItemForDataRow).ToList();
                items.ForEach(x => { listView_containers.Items.Add(x); });
                // The first container becomes the project's selection, though no list item is
                // marked selected.
                if(items.Count > 0)
                {
                    m_project.SelectedTara = items[0].Tag as DataRow;
                }
                nomenclatureTable = m_project.DataSet.Tables["Operators"];
                SubscribeToDataTable(nomenclatureTable);
                items = nomenclatureTable.AsEnumerable().Select(ItemForDataRow).ToList();
                items.ForEach(x => { listView_operators.Items.Add(x); });
                if(items.Count > 0)
                {
                    m_project.SelectedOperator = items[0].Tag as DataRow;
                }
            }
        }
        /// <summary>
        /// Builds an item whose Tag holds the row, so handlers can find it later by reference; an
        /// empty Name shows "&lt;Без наименования&gt;" while the tooltip keeps the raw "". Returns
        /// null for deleted rows, whose field values can no longer be read.
        /// </summary>
        public static ListViewItem ItemForDataRow(DataRow dataRow)
        {
            if (dataRow.RowState == DataRowState.Deleted)
            {
                return null;
            }
            string name = dataRow["Name"].ToString();
            return new ListViewItem() { Text = !string.IsNullOrEmpty(name) ? name : "<Без наименования>", ToolTipText = name, Tag = dataRow, };
        }
        /// <summary>
        /// All three tables share one set of handlers, which tell them apart by TableName.
        /// </summary>
        private void SubscribeToDataTable(DataTable dataTable)
        {
            dataTable.TableNewRow += OnDataTable_TableNewRow;
            dataTable.RowChanged += OnDataTable_RowChanged;
            dataTable.RowDeleted += OnDataTable_RowDeleted;
            dataTable.ColumnChanged += DataTable_ColumnChanged;
        }
        private void UnSubscribeToDataTable(DataTable dataTable)
        {
            dataTable.TableNewRow -= OnDataTable_TableNewRow;
            dataTable.RowChanged -= OnDataTable_RowChanged;
            dataTable.RowDeleted -= OnDataTable_RowDeleted;
            dataTable.ColumnChanged -= DataTable_ColumnChanged;
        }
        /// <summary>
        /// Any column edit rebuilds the whole product list from the template, which also moves the
        /// selected product to the first match.
        /// </summary>
        private void DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (m_currentTemplate != null)
            {
                FilterItemsByTemplate(m_currentTemplate);
            }
        }
        /// <summary>
        /// Tables other than the three named ones are ignored.
        /// </summary>
        private void OnDataTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            ListView listView = null;
            switch(((DataTable)sender).TableName)
            {
                case "Products":
                    listView = listView_products;
                    break;
                case "Operators": 
                    listView = listView_operators;
                    break;
                case "Containers":
                    listView = listView_containers;
                    break;
                default:return;
            }
            // Removal from the cache happens for any of the three tables; List.Remove does nothing
            // when the row is absent.
            m_products.Remove(e.Row);
            var item = listView.Items.OfType<ListViewItem>().FirstOrDefault(i => i.Tag == e.Row);
            if (item != null)
            {
                listView.Items.Remove(item);
            }
        }
        /// <summary>
        /// Only renames an item that already exists; the item is not re-sorted or re-filtered, and
        /// no item is added when none matches.
        /// </summary>
        private void OnDataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            ListView listView = null;
            switch(((DataTable)sender).TableName)
            {
                case "Products":
                    listView = listView_products;
                    break;
                case "Operators": 
                    listView = listView_operators;
                    break;
                case "Containers":
                    listView = listView_containers;
                    break;
                default:return;
            }
            var item = listView.Items.OfType<ListViewItem>().FirstOrDefault(i => i.Tag == e.Row);
            if (item != null)
            {
                // Unlike ItemForDataRow, an empty name shows as empty text here, with no
                // placeholder.
                item.SubItems[0].Text = item.ToolTipText = e.Row["Name"].ToString();
            }
        }
        /// <summary>
        /// DataTable raises TableNewRow from NewRow, before the row is added to the table, so the
        /// item appears at the end of the list and the row is not added to m_products.
        /// </summary>
        private void OnDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            ListView listView = null;
            switch (((DataTable)sender).TableName)
            {
                case "Products":                    
                        listView = listView_products;
                    break;
                case "Operators": 
                    listView = listView_operators;
                break;
                case "Containers":
                    listView = listView_containers;
                    break;
                default:return;
            }            
            listView.Items.Add(ItemForDataRow(e.Row));
        }
        private void listView_products_Resize(object sender, EventArgs e)
        {
            // Leaves room for a vertical scroll bar so the single column fills the list without a
            // horizontal one; for example, a width of 294 with a 17-pixel bar gives 276.
            columnHeader_Name.Width = listView_products.Width - SystemInformation.VerticalScrollBarWidth - 1;
        }

        private void listView_containers_Resize(object sender, EventArgs e)
        {
            columnHeader_ContainterName.Width = listView_containers.Width - SystemInformation.VerticalScrollBarWidth - 1;
        }

        private void listView_operators_Resize(object sender, EventArgs e)
        {
            columnHeader_OperatorName.Width = listView_operators.Width - SystemInformation.VerticalScrollBarWidth - 1;
        }

        /// <summary>
        /// An empty selection leaves SelectedProduct unchanged, whereas the operator and container
        /// lists set theirs to null.
        /// </summary>
        private void listView_products_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView_products.SelectedItems.Count > 0)
            {
                DataRow dataRow = listView_products.SelectedItems[0].Tag as DataRow;
                m_project.SelectedProduct = dataRow;
            }
        }

        private void listView_operators_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView_operators.SelectedItems.Count > 0)
            {
                DataRow dataRow = listView_operators.SelectedItems[0].Tag as DataRow;
                m_project.SelectedOperator = dataRow;
            }
            else
            {
                m_project.SelectedOperator = null;
            }
        }

        private void listView_containers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView_containers.SelectedItems.Count > 0)
            {
                DataRow dataRow = listView_containers.SelectedItems[0].Tag as DataRow;
                m_project.SelectedTara = dataRow;
            }
            else
            {
                m_project.SelectedTara = null;
            }
        }

        /// <summary>
        /// Gray text marks the placeholder; the text is cleared while still gray, so the
        /// TextChanged it raises is ignored.
        /// </summary>
        private void SearchTextBox_Enter(object sender, EventArgs e)
        {
            if (SearchTextBox.ForeColor == Color.Gray)
            {
                SearchTextBox.Text = string.Empty;
                SearchTextBox.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// The color turns gray before the placeholder text is set, so the TextChanged raised here
        /// does not filter.
        /// </summary>
        private void SearchTextBox_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(SearchTextBox.Text))
            {
                SearchTextBox.ForeColor = Color.Gray;
                SearchTextBox.Text = "Поиск по названию";
            }
        }

        private void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            // The argument passed is not used, because FilterItems reads the search box directly.
            if (SearchTextBox.ForeColor != Color.Gray && m_project != null)
            {
                FilterItems(string.Empty);               
            }
        }

        /// <summary>
        /// The nameTag parameter is not read. The filter is the upper-cased box text, or empty when
        /// the placeholder shows or no project is attached; for example "мол" becomes "МОЛ" and
        /// matches "Молоко". Nothing changes when m_products is empty.
        /// </summary>
        public void FilterItems(string nameTag)
        {
            string filter = SearchTextBox.ForeColor != Color.Gray && m_project != null ? SearchTextBox.Text.ToUpper() : string.Empty;
            if (!string.IsNullOrWhiteSpace(filter) && m_products.Count > 0)
            {
                listView_products.Items.Clear();
                // Sorted by name before filtering, so matches appear in name order.
                var matched = m_products.OrderBy(x => x["Name"].ToString()).Where(x => x["Name"].ToString().ToUpper().Contains(filter)).ToList();
                matched.ForEach(x =>
                {
                    var newItem = ItemForDataRow(x);
                    listView_products.Items.Add(newItem);
                });
                // Selects the first match in name order, or null when nothing matches.
                m_project.SelectedProduct = matched.FirstOrDefault();
            }
            else if (string.IsNullOrWhiteSpace(filter) && m_products.Count > 0)
            {
                listView_products.Items.Clear();
                foreach (var item in m_products.OrderBy(x => x["Name"].ToString()))
                {
                    var newItem = ItemForDataRow(item);
                    listView_products.Items.Add(newItem);
                }
                // m_products[0] is the first row in cache order, which may not be the first item
                // shown after sorting.
                m_project.SelectedProduct = m_products[0];
            }
        }
        /// <summary>
        /// Rebuilds the cache: makes sure the templates table exists, takes the product type ids
        /// from template rows with the given Name, and gathers every non-deleted product of those
        /// types. An id listed in two template rows adds its products twice.
        /// </summary>
        internal void FilterItemsByTemplate(Common.Label.Template template)
        {
            m_currentTemplate = template;
            m_products.Clear();
            listView_products.Items.Clear();
            Common.Label.TemplateHelper.CreateTable(m_project);
            var templates = m_project.DataSet.Tables[Project.TemplatesTableName].Rows.OfType<DataRow>().Where(x => (string)x["Name"] == m_currentTemplate.Name).ToList();
            if (templates.Count > 0)
            {
                var ids = templates.Select(x => (int)x[Project.TemplatesTable_IdProductTypeFieldName]).ToList();
                List<DataRow> tmp = new List<DataRow>();
                ids.ForEach(x =>
                {
                    foreach(DataRow row in m_project.DataSet.Tables["Products"].Rows)
                    {
                        // Equals compares the boxed values, so an id matches only when both value
                        // and type agree.
                        if(row.RowState != DataRowState.Deleted && Equals(row["IdProductType"], x))
                        {
                            tmp.Add(row);
                        }
                    }
                });
                m_products.AddRange(tmp);
                if (m_products.Count > 0)
                {
                    foreach (var item in m_products.OrderBy(x => x["Name"].ToString()))
                    {
                        var newItem = ItemForDataRow(item);
                        listView_products.Items.Add(newItem);
                    }
                    // When no product matched, SelectedProduct is left as it was.
                    m_project.SelectedProduct = m_products[0];
                }
            }
        }
    }
}
