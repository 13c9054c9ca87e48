/*
 * Builds an untyped data set with a fixed schema for a project. The constructor creates each table
 * in turn, most through NewTable, which adds an auto-numbered unique Id column first and registers
 * the table in Tables. The accessor properties look tables up again by the same names, so the
 * names used in the constructor and in the properties must stay identical. The codes table is
 * built without NewTable and has no Id; its HonestSignId column holds the Id of a batch row,
 * though no relation or constraint ties the two tables.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace Common.DataBase
{
    /// <summary>
    /// The data set of a new project: products, their types, containers (tara), operators, the marking log, and
    /// the marking code batches with their codes. The first columns of each table are the application's own.
    /// </summary>
    [DesignerCategory("code")]
    public class SpDataSet : DataSet
    {
        public SpDataSet()
        {
            DataSetName = "SpDataSet";

            // Captions are only header text; Resolver's FIELD lookup and other code find columns
            // by their names, mostly Project constants.
            var products = NewTable(Project.ProductsTableName);
            products.Columns.Add(new DataColumn(Project.ProductsTable_ProductNameFieldName, typeof(string)) { Caption = "Наименование" });
            // Identifier is a literal column name here and in the containers and operators tables,
            // so all three tables share it.
            products.Columns.Add(new DataColumn("Identifier", typeof(string)) { Caption = "Идентификатор" });
            products.Columns.Add(new DataColumn(Project.ProductsTable_IdProductTypeField, typeof(int)) { Caption = "Тип номенклатуры" });
            products.Columns.Add(new DataColumn(Project.ProductsTable_IdContainerPortionField, typeof(int)) { Caption = "Тара порции" });
            products.Columns.Add(new DataColumn(Project.ProductsTable_IdContainerBoxField, typeof(int)) { Caption = "Тара ящика" });
            products.Columns.Add(new DataColumn(Project.ProductsTable_IdContainerPalletField, typeof(int)) { Caption = "Тара поддона" });

            var productTypes = NewTable(Project.ProductTypesTableName);
            productTypes.Columns.Add(new DataColumn(Project.ProductsTypeTable_NameFieldName, typeof(string)) { Caption = "Наименование" });

            var containers = NewTable(Project.TaraTableName);
            containers.Columns.Add(new DataColumn(Project.TaraTable_NameField, typeof(string)) { Caption = "Наименование" });
            containers.Columns.Add(new DataColumn("Identifier", typeof(string)) { Caption = "Идентификатор" });
            // Weight is decimal, unlike the int references and string names around it.
            containers.Columns.Add(new DataColumn(Project.TaraTable_WeightField, typeof(decimal)) { Caption = "Вес" });

            var operators = NewTable(Project.OperatorsTableName);
            operators.Columns.Add(new DataColumn("Name", typeof(string)) { Caption = "Имя" });
            operators.Columns.Add(new DataColumn("Identifier", typeof(string)) { Caption = "Идентификатор" });

            var logs = NewTable(Project.LogsTableName);
            logs.Columns.Add(new DataColumn("Header", typeof(string)) { Caption = "Заголовок" });
            logs.Columns.Add(new DataColumn("Value", typeof(string)) { Caption = "Формула" });

            var honestSigns = NewTable(Project.HonestSignsTableName);
            honestSigns.Columns.Add(new DataColumn(Project.HonestSignTable_Name, typeof(string)) { Caption = "Наименование" });
            honestSigns.Columns.Add(new DataColumn("SourceFilePath", typeof(string)) { Caption = "Путь к файлу источнику кодов" });
            honestSigns.Columns.Add(new DataColumn(Project.HonestSignTable_Count, typeof(int)) { Caption = "Количество кодов" });
            // Each batch row records its source file, how many codes it holds and when it was
            // loaded.
            honestSigns.Columns.Add(new DataColumn(Project.HonestSignTable_LoadDateTime, typeof(DateTime)) { Caption = "Дата и время загрузки" });

            // Made without NewTable, so this table has no Id and no key; codes are found by
            // scanning HonestSignId, as Resolver.GetCode does, and their row order within one
            // batch gives their numbers.
            var honestSignCodes = new DataTable(Project.HonestSignCodesTableName);
            honestSignCodes.Columns.Add(new DataColumn("HonestSignId", typeof(int)));
            honestSignCodes.Columns.Add(new DataColumn("Code", typeof(string)));
            Tables.Add(honestSignCodes);
        }

        /// <summary>
        /// Settable as on a typed data set (the designers of the editor's screens set ExcludeSchema).
        /// </summary>
        public override SchemaSerializationMode SchemaSerializationMode { get; set; }

        /// <summary>
        /// Each accessor indexes Tables by name on every call, which yields null if no table of
        /// that name is present.
        /// </summary>
        public DataTable Products => Tables[Project.ProductsTableName];

        public DataTable ProductTypes => Tables[Project.ProductTypesTableName];

        public DataTable Containers => Tables[Project.TaraTableName];

        public DataTable Operators => Tables[Project.OperatorsTableName];

        public DataTable Logs => Tables[Project.LogsTableName];

        public DataTable HonestSigns => Tables[Project.HonestSignsTableName];

        public DataTable HonestSignCodes => Tables[Project.HonestSignCodesTableName];

        /// <summary>
        /// A table whose first column is an Id numbered from 1.
        /// </summary>
        private DataTable NewTable(string name)
        {
            var table = new DataTable(name);
            // AutoIncrement numbers new rows 1, 2, 3 within each table, and Unique with
            // AllowDBNull false makes Id a key that other code can read, as Resolver does through
            // row["Id"].
            table.Columns.Add(new DataColumn("Id", typeof(int))
            {
                Caption = "Идентификатор",
                Unique = true,
                AllowDBNull = false,
                AutoIncrement = true,
                AutoIncrementSeed = 1,
                AutoIncrementStep = 1
            });
            // Adding the table here leaves the caller only columns to add; adding a second table
            // with the same name would throw.
            Tables.Add(table);
            return table;
        }
    }
}
