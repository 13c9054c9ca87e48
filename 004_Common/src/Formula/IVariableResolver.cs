namespace Common.Formula
{
    /// <summary>
    /// Answers VARIABLE, COUNTER and DVAR: the value of a variable or counter of a set, or of a dynamic variable.
    /// </summary>
    public interface IVariableResolver
    {
        object ResolveVariable(string group, string name);

        object ResolveCounter(string group, string name);

        object ResolveDynamicVariable(string name);
    }
}
