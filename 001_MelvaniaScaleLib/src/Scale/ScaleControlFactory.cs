using System.IO.Ports;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Фабрика интерфейсов управления весами
    /// </summary>
    public static class ScaleControlFactory
    {
        /// <summary>
        /// Создать интерфейс управления весами по SerialPort
        /// </summary>
        /// <param name="scaleId">GUID плагина весов</param>
        /// <param name="comPort">Имя COM-порта</param>
        /// <returns>Интерфейс управления весами</returns>
        public static IScaleControl CreateScaleControl(string scaleId, string comPort)
        {
            // Serial parameters come from the predefined table or default to 9600 8N1.
            return new ScaleControl(scaleId, ScaleConnectionFactory.CreateSerial(scaleId, comPort));
        }

        /// <summary>
        /// Создать интерфейс управления весами по SerialPort
        /// </summary>
        /// <param name="scaleId">GUID плагина весов</param>
        /// <param name="comPort">Имя COM-порта</param>
        /// <param name="baudRate">Скорость передачи по COM-порту</param>
        /// <param name="stopBits">Количество стоп-битов</param>
        /// <param name="parity">Контроль четности</param>
        /// <param name="dataBits">Количество бит данных</param>
        /// <returns>Интерфейс управления весами</returns>
        public static IScaleControl CreateScaleControl(string scaleId, string comPort, int baudRate, StopBits stopBits, Parity parity, int dataBits)
        {
            // Predefined plugins override these parameters.
            return new ScaleControl(scaleId, ScaleConnectionFactory.CreateSerial(scaleId, comPort, baudRate, stopBits, parity, dataBits));
        }

        /// <summary>
        /// Создать интерфейс управления весами по TCP
        /// </summary>
        /// <param name="scaleId">GUID плагина весов</param>
        /// <param name="address">IP-адрес весов</param>
        /// <param name="port">Порт</param>
        /// <returns>Интерфейс управления весами</returns>
        public static IScaleControl CreateScaleControl(string scaleId, string address, int port)
        {
            // The TCP connection is not attempted until Start.
            return new ScaleControl(scaleId, ScaleConnectionFactory.CreateTcp(address, port));
        }
    }
}
