namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Весы, поддерживающие чтение переменных
    /// </summary>
    public interface IScaleSupportVariables : IScale
    {
    }
}
