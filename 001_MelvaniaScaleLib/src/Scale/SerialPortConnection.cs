using System;
using System.IO;
using System.IO.Ports;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Соединение с весами по протоколу SerialPort
    /// </summary>
    internal sealed class SerialPortConnection : IScaleConnection
    {
        /// <summary>
        /// Порт подключения
        /// </summary>
        public string ComPort { get; }

        /// <summary>
        /// Скорость соединения
        /// </summary>
        public int BaudRate { get; }

        /// <summary>
        /// Стоп-биты
        /// </summary>
        public StopBits StopBits { get; }

        /// <summary>
        /// Четность записей
        /// </summary>
        public Parity Parity { get; }

        /// <summary>
        /// Количество бит данных
        /// </summary>
        public int DataBits { get; }

        /// <summary>
        /// Интерфейс COM-порта соединения
        /// </summary>
        private SerialPort _serialPort;

        internal SerialPortConnection(string comPort, int baudRate, StopBits stopBits, Parity parity, int dataBits)
        {
            ComPort = comPort;
            BaudRate = baudRate;
            StopBits = stopBits;
            Parity = parity;
            DataBits = dataBits;
        }

        /// <inheritdoc cref="IScaleConnection.Open"/>
        public void Open()
        {
            // Open may be called again on retry, so the previous port is released first.
            _serialPort?.Dispose();
            _serialPort = new SerialPort(ComPort, BaudRate, Parity, DataBits, StopBits);
            _serialPort.Open();
        }

        /// <inheritdoc cref="IScaleConnection.GetStream"/>
        public Stream GetStream()
        {
            if (_serialPort == null)
            {
                throw new InvalidOperationException($"{nameof(SerialPortConnection)} is not opened");
            }

            // BaseStream is valid only while the port is open.
            return _serialPort.BaseStream;
        }

        /// <inheritdoc cref="IScaleConnection.Dispose"/>
        public void Dispose()
        {
            _serialPort?.Dispose();
        }
    }
}
