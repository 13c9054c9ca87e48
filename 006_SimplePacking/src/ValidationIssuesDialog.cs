/*
 * Shows validation issues grouped by type in a master-detail grid and lets the user choose whether
 * to go on. The issue-list constructor filters the issues into four fixed category rows, each
 * captioned with its count, binds them to the grid, then expands every master row. Continue asks
 * for confirmation and closes with DialogResult.Yes only on Yes; Cancel closes with
 * DialogResult.Cancel.
 */
using DevExpress.XtraEditors;
using SimplePacking.Model.Common;
using SimplePacking.Model.Editor;
using SimplePacking.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SimplePacking
{
    public partial class ValidationIssuesDialog : XtraForm
    {
        /// <summary>
        /// One master row: CategoryName fills the column bound by that field name, and Issues holds
        /// that category's issues as the row's detail list.
        /// </summary>
        public class ValidationIssuesDialogItem
        {
            public string CategoryName { get; set; }
            public List<object> Issues { get; set; }
        }

        public ValidationIssuesDialog()
        {
            InitializeComponent();
        }

        public ValidationIssuesDialog(List<IIssue> issues)
        {
            InitializeComponent();

            // инициализируем данные в гриде

            List<ValidationIssuesDialogItem> bandManagerViewItems = new List<ValidationIssuesDialogItem>();

            // OfType picks issues by runtime type; Cast<object> is needed because a List of a
            // concrete issue type cannot be assigned to List<object>. Each category is added even
            // when empty, so no missing-field issues still gives a row ending in "(0)", and issues
            // of any other type appear in no row.
            List<object> emptyFieldIssues = issues.OfType<MissedFieldValueIssue>().Cast<object>().ToList();
            bandManagerViewItems.Add(
                new ValidationIssuesDialogItem
                {
                    CategoryName = String.Format("Незаполненные поля ({0})", emptyFieldIssues.Count),
                    Issues = emptyFieldIssues
                });

            List<object> duplicatedIdentifiersIssues = issues.OfType<DuplicatedIdentifiersIssue>().Cast<object>().ToList();
            bandManagerViewItems.Add(
                new ValidationIssuesDialogItem
                {
                    CategoryName = String.Format("Повторяющиеся идентификаторы в Номенклатуре ({0})", duplicatedIdentifiersIssues.Count),
                    Issues = duplicatedIdentifiersIssues
                });

            List<object> badFormulaIssues = issues.OfType<BadFormulaIssue>().Cast<object>().ToList();
            bandManagerViewItems.Add(
                new ValidationIssuesDialogItem
                {
                    CategoryName = String.Format("Ошибки в формулах ({0})", badFormulaIssues.Count),
                    Issues = badFormulaIssues
                });

            List<object> emptyImageIssues = issues.OfType<ImageLabelItemIsEmptyIssue>().Cast<object>().ToList();
            bandManagerViewItems.Add(
                new ValidationIssuesDialogItem
                {
                    CategoryName = String.Format("Пустые поля-изображения в шаблоне этикетки ({0})", emptyImageIssues.Count),
                    Issues = emptyImageIssues
                });

            // Binding must come first, since row handles exist only once the grid has data.
            gridControl_Issues.DataSource = bandManagerViewItems;

            // раскрываем мастер-строки

            int[] masterRowHandles = Enumerable.Range(0, bandManagerViewItems.Count).Select(gridView_Issues.GetRowHandle).ToList().ToArray();
            // Turns each row index (0 to 3) into a handle and expands that row, so details show
            // without a click.
            masterRowHandles.ToList().ForEach(gridView_Issues.ExpandMasterRow);
        }

        private void simpleButton_Continue_Click(object sender, EventArgs e)
        {
            // Button2 makes No the default, so pressing Enter does not continue.
            if (XtraMessageBox.Show(this,
                "Ошибки могут привести к некорректной работе программы маркировки.\r\nВы уверены, что хотите продолжить?", "Предупреждение", MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                DialogResult = DialogResult.Yes;
                Close();
            }
        }

        private void simpleButton_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
