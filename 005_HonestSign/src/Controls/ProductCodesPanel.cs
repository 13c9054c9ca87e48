/*
 * Lets the user pick marking codes from the attached project's DataSet. A combo box lists only
 * products that have codes in the HonestSignCodes table, and the list below it shows the codes of
 * the chosen product for multi-selection. AttachProject fills the combo box, a change of combo
 * selection refills the list, and SelectedCodes reads whatever is selected at that moment. The
 * host controls call AttachProject from their Initialize and read SelectedCodes when sending.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace HonestSign.Controls
{
    /// <summary>
    /// Выбор кодов маркировки проекта для отчетов и документов: номенклатура с загруженными кодами ЧЗ
    /// (как в StatisticControl) и список ее кодов, выбранные коды идут в отчет.
    /// </summary>
    internal class ProductCodesPanel : XtraUserControl
    {
        private Common.Project m_project;

        private ComboBoxEdit comboBoxEdit_Products;
        private ListBoxControl listBoxControl_Codes;

        public ProductCodesPanel()
        {
            comboBoxEdit_Products = new ComboBoxEdit { Name = "comboBoxEdit_Products", Dock = DockStyle.Top };
            comboBoxEdit_Products.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            comboBoxEdit_Products.SelectedIndexChanged += comboBoxEdit_Products_SelectedIndexChanged;

            listBoxControl_Codes = new ListBoxControl { Name = "listBoxControl_Codes", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };

            Controls.Add(listBoxControl_Codes);
            Controls.Add(comboBoxEdit_Products);
            Name = "productCodesPanel";
        }

        /// <summary>
        /// Коды, выбранные в списке
        /// </summary>
        public List<string> SelectedCodes
        {
            // Builds a new list on every read, in the list box's selection order. The items are
            // cast to string because only strings are ever added.
            get { return listBoxControl_Codes.SelectedItems.Cast<string>().ToList(); }
        }

        public void AttachProject(Common.Project project)
        {
            m_project = project;

            comboBoxEdit_Products.Properties.Items.Clear();
            listBoxControl_Codes.Items.Clear();

            // With no HonestSignCodes table both lists stay empty after the clears above, so
            // SelectedCodes returns nothing.
            if (!m_project.DataSet.Tables.Contains("HonestSignCodes"))
            {
                return;
            }

            // Products are walked one product type at a time, so the combo box groups them in
            // ProductTypes row order. A product is offered only when its SPHonestSignCodesField
            // column exists and is not null, and at least one code row matches it.
            foreach (DataRow productType in m_project.DataSet.Tables["ProductTypes"].Rows.OfType<DataRow>().ToArray())
            {
                foreach (DataRow product in m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>().Where(y => (int)y["IdProductType"] == (int)productType["Id"]))
                {
                    if (product.Table.Columns.Contains("SPHonestSignCodesField") && product["SPHonestSignCodesField"] != DBNull.Value)
                    {
                        int id = Convert.ToInt32(product["SPHonestSignCodesField"]);
                        // For example, a product whose SPHonestSignCodesField is 7, with three
                        // HonestSignCodes rows whose HonestSignId is 7, becomes an item with a
                        // count of 3.
                        int count = GetCodes(id).Count;

                        if (count > 0)
                        {
                            comboBoxEdit_Products.Properties.Items.Add(new StatisticControl.ComboBoxItem((string)productType["Name"], (string)product["Name"], count, id));
                        }
                    }
                }
            }
        }

        private List<string> GetCodes(int honestSignId)
        {
            // Scans the whole HonestSignCodes table on each call. It returns the Code of every row
            // whose HonestSignId equals the id, in table order.
            return m_project.DataSet.Tables["HonestSignCodes"].Rows.OfType<DataRow>().Where(x => (int)x["HonestSignId"] == honestSignId).Select(x => (string)x["Code"]).ToList();
        }

        private void comboBoxEdit_Products_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Because the list is cleared first, no selection, or an item that is not a
            // ComboBoxItem, leaves the code list empty.
            listBoxControl_Codes.Items.Clear();

            if (comboBoxEdit_Products.SelectedItem is StatisticControl.ComboBoxItem item)
            {
                // The item's TableReference is passed to GetCodes as the id.
                listBoxControl_Codes.Items.AddRange(GetCodes(item.TableReference).ToArray());
            }
        }
    }
}
