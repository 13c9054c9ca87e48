/*
 * Five fixed-table editors. Each subclass only hands the base grid editor the name of one Project
 * table, and the base class does the binding, editing and change reporting.
 */
using Common;

namespace SimplePacking.DataBase
{
    /// <summary>Операторы.</summary>
    public class OperatorsEditorEx : TableEditorEx
    {
        public OperatorsEditorEx() : base(Project.OperatorsTableName)
        {
        }
    }

    /// <summary>Типы номенклатуры.</summary>
    public class ProductTypesEditorEx : TableEditorEx
    {
        public ProductTypesEditorEx() : base(Project.ProductTypesTableName)
        {
        }
    }

    /// <summary>Тара.</summary>
    public class ContainersEditorEx : TableEditorEx
    {
        public ContainersEditorEx() : base(Project.TaraTableName)
        {
        }
    }

    /// <summary>Номенклатура.</summary>
    public class ProductsEditorEx : TableEditorEx
    {
        public ProductsEditorEx() : base(Project.ProductsTableName)
        {
        }
    }

    /// <summary>Журнал маркировки.</summary>
    public class LogsEditorEx : TableEditorEx
    {
        /// <summary>
        /// The log table is edited like the others, with the same add and delete buttons.
        /// </summary>
        public LogsEditorEx() : base(Project.LogsTableName)
        {
        }
    }
}
