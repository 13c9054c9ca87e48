using System.ComponentModel;

namespace SimplePacking.Utils
{
    /// <summary>
    /// One problem ProjectValidator finds in a project; the dialog groups issues by their class.
    /// </summary>
    public interface IIssue
    {
    }

    /// <summary>
    /// A required field left empty; the DisplayName values become the column captions.
    /// </summary>
    public class MissedFieldValueIssue : IIssue
    {
        [DisplayName("Таблица")]
        public string Table { get; set; }

        [DisplayName("Строка")]
        public string Row { get; set; }

        [DisplayName("Поле")] 
        public string MissedField { get; set; }
    }

    /// <summary>
    /// Several rows that share one identifier, with the rows given as a single string.
    /// </summary>
    public class DuplicatedIdentifiersIssue : IIssue
    {
        [DisplayName("Строки")]
        public string Rows { get; set; }

        [DisplayName("Идентификатор")]
        public string Identifier { get; set; }
    }
}
