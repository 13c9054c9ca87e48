namespace Common.Formula
{
    /// <summary>
    /// Answers FIELD(field, table): a field of the row selected in a table of the project.
    /// </summary>
    public interface IFieldResolver
    {
        object Resolve(string field, string table);
    }
}
