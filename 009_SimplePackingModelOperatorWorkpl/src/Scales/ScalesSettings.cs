/*
 * Plain settings object for the scales: whether they are used, the plugin id, and serial or TCP
 * connection parameters, chosen between by ConnectionType.
 */
namespace SimplePacking.Model.OperatorWorkplace.Services.Scales
{
    /// <summary>
    /// Настройки весов: модель (GUID плагина) и подключение
    /// </summary>
    public class ScalesSettings
    {
        public bool UseScales { get; set; }

        public string ScaleId { get; set; }

        public ScalesConnectionType ConnectionType { get; set; }

        public string SerialPort { get; set; }

        public string TcpAddress { get; set; }

        public int TcpPort { get; set; }
    }
}
