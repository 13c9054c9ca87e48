using System;
using System.IO;
using System.Net.Sockets;

namespace Melvania.ScaleLib.Scale
{
    /// <summary>
    /// Соединение с весами по протоколу TCP
    /// </summary>
    internal sealed class TcpConnection : IScaleConnection
    {
        /// <summary>
        /// Интерфейс соединения
        /// </summary>
        private TcpClient _tcpClient;

        /// <summary>
        /// IP-адрес весов
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// Порт весов
        /// </summary>
        public int Port { get; }

        public TcpConnection(string address, int port)
        {
            Address = address;
            Port = port;
        }

        /// <inheritdoc cref="IScaleConnection.Open"/>
        public void Open()
        {
            _tcpClient?.Dispose();
            // The constructor connects synchronously and throws SocketException on failure, which
            // drives the retry in ScaleControl.
            _tcpClient = new TcpClient(Address, Port);
        }

        /// <inheritdoc cref="IScaleConnection.GetStream"/>
        public Stream GetStream()
        {
            if (_tcpClient == null)
            {
                throw new InvalidOperationException($"{nameof(TcpConnection)} is not opened");
            }

            // Throws if the client is no longer connected.
            return _tcpClient.GetStream();
        }

        /// <inheritdoc cref="IScaleConnection.Dispose"/>
        public void Dispose()
        {
            _tcpClient?.Dispose();
        }
    }
}
