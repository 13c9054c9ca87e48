namespace Common.Formula
{
    /// <summary>
    /// Answers CRPTGET(table, number): a marking code of a table of codes.
    /// </summary>
    public interface ICRPTResolver
    {
        string GetCode(int id, int number);
    }
}
