namespace Common
{
    /// <summary>
    /// When the value of a variable is asked for: once for the project (work), for every request (item), or taken
    /// from the nomenclature (product). GlobalScope and PerItemScope are the names the project editor uses.
    /// </summary>
    public enum VariableScope
    {
        Project,
        Request,
        Nomenclature,
        GlobalScope = Nomenclature,
        PerItemScope = Request
    }
}
