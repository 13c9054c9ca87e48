using System.Data;
using System.Linq;

namespace Common.Label
{
    /// <summary>
    /// Keeps the project's Templates table, which links templates (by name) to product types.
    /// </summary>
    public static class TemplateHelper
    {
        /// <summary>
        /// Adds the Templates table (Name, IdProductType) when the data set has none.
        /// </summary>
        public static void CreateTable(Project project)
        {
            if (project.DataSet.Tables.Contains(Project.TemplatesTableName))
            {
                return;
            }
            var table = new DataTable(Project.TemplatesTableName);
            table.Columns.Add(new DataColumn("Name", typeof(string)) { Caption = "Шаблон" });
            table.Columns.Add(new DataColumn(Project.TemplatesTable_IdProductTypeFieldName, typeof(int)) { Caption = "Тип номенклатуры" });
            project.DataSet.Tables.Add(table);
        }

        /// <summary>
        /// A template that no product type refers to yet is linked to every product type of the project, so it can
        /// be printed for all of them until the links are edited.
        /// </summary>
        public static void AddReferenceToProductType(Project project, Template template)
        {
            CreateTable(project);
            var table = project.DataSet.Tables[Project.TemplatesTableName];
            if (table.Rows.OfType<DataRow>().Any(x => x.RowState != DataRowState.Deleted && Equals(x["Name"], template.Name)))
            {
                return;
            }
            if (!project.DataSet.Tables.Contains(Project.ProductTypesTableName))
            {
                return;
            }
            foreach (DataRow productType in project.DataSet.Tables[Project.ProductTypesTableName].Rows)
            {
                if (productType.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                var row = table.NewRow();
                row["Name"] = template.Name;
                row[Project.TemplatesTable_IdProductTypeFieldName] = productType[Project.ProductsTypeTable_IdFieldName];
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Removes every link of the template to a product type.
        /// </summary>
        public static void DeleteReferenceToProductType(Project project, Template template)
        {
            if (!project.DataSet.Tables.Contains(Project.TemplatesTableName))
            {
                return;
            }
            var table = project.DataSet.Tables[Project.TemplatesTableName];
            foreach (var row in table.Rows.OfType<DataRow>().Where(x => x.RowState != DataRowState.Deleted && Equals(x["Name"], template.Name)).ToList())
            {
                row.Delete();
            }
        }
    }
}
