using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Фабрика соединений с весами
    /// </summary>
    internal static class ScaleConnectionFactory
    {
        /// <summary>
        /// Plugins listed here always get these port settings, and any caller-supplied settings are
        /// ignored for them.
        /// </summary>
        static readonly Dictionary<Guid, (int BaudRate, StopBits StopBits, Parity Parity, int DataBits)> _predefinedComPortParameters = new()
        {
            [ScalePlugins.ATB.Scale.Guid] = (4800, StopBits.One, Parity.Even, 8),
            [ScalePlugins.ATB_1K.Scale.Guid] = (4800, StopBits.One, Parity.Even, 8),
            [ScalePlugins.MassaK_PTB.Scale.Guid] = (57600, StopBits.One, Parity.None, 8),
            [ScalePlugins.MassaK_Rseries.Scale.Guid] = (57600, StopBits.One, Parity.None, 8),
            [ScalePlugins.Mera_Auto.Scale.Guid] = (115200, StopBits.One, Parity.None, 8),
            [ScalePlugins.VISHAY_VT200_220.Scale.Guid] = (2400, StopBits.One, Parity.None, 8),
            [ScalePlugins.ShekelMERAV.Scale.Guid] = (2400, StopBits.One, Parity.None, 8),
            [ScalePlugins.ModBusDynamic.Scale.Guid] = (115200, StopBits.One, Parity.None, 8),
            [ScalePlugins.Tenso_M.Scale.Guid] = (19200, StopBits.One, Parity.None, 8)
        };

        /// <summary>
        /// Создать SerialPort-соединение с весами
        /// </summary>
        /// <param name="scaleId">GUID плагина весов</param>
        /// <param name="comPort">Имя COM-порта</param>
        /// <returns>Интерфейс для работы с весами</returns>
        public static IScaleConnection CreateSerial(string scaleId, string comPort)
        {
            // 9600 8N1 is used only for plugins that are not in the predefined table.
            return CreateSerial(scaleId, comPort, 9600, StopBits.One, Parity.None, 8);
        }

        /// <summary>
        /// Создать SerialPort-соединение с весами
        /// </summary>
        /// <param name="scaleId">GUID плагина весов</param>
        /// <param name="comPort">Имя COM-порта</param>
        /// <param name="baudRate">Скорость передачи по COM-порту</param>
        /// <param name="stopBits">Количество стоп-битов</param>
        /// <param name="parity">Контроль четности</param>
        /// <param name="dataBits">Количество бит данных</param>
        /// <returns>Интерфейс для работы с весами</returns>
        public static IScaleConnection CreateSerial(string scaleId, string comPort, int baudRate, StopBits stopBits, Parity parity, int dataBits)
        {
            // An unparsable scaleId does not throw here; it simply falls back to the given
            // parameters.
            if (Guid.TryParse(scaleId, out var guid) && _predefinedComPortParameters.TryGetValue(guid, out var defComPortPrm))
                return new SerialPortConnection(comPort, defComPortPrm.BaudRate, defComPortPrm.StopBits, defComPortPrm.Parity, defComPortPrm.DataBits);

            return new SerialPortConnection(comPort, baudRate, stopBits, parity, dataBits);
        }

        /// <summary>
        /// Создать TCP-соединение с весами
        /// </summary>
        /// <param name="address">IP-адрес весов</param>
        /// <param name="port">Порт</param>
        /// <returns>Интерфейс для работы с весами</returns>
        public static IScaleConnection CreateTcp(string address, int port)
        {
            // Only stores the address; the connection is made in Open.
            return new TcpConnection(address, port);
        }
    }
}
