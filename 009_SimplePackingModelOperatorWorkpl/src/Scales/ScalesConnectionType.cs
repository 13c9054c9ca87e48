namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    /// <summary>
    /// Способ подключения весов
    /// </summary>
    public enum ScalesConnectionType
    {
        SerialPort,
        Tcp,
    }
}
