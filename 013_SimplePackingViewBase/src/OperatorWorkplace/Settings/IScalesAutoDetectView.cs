using System;

using SimplePacking.View.Base;

namespace SimplePacking.View.OperatorWorkplace.Settings
{
    /// <summary>
    /// Окно поиска подключенных весов; сеттеры можно вызывать из любого потока
    /// </summary>
    public interface IScalesAutoDetectView : IView
    {
        event EventHandler OnCancelClicked;

        void SetCheckingScales(string checkingScales);

        void SetCheckingSerialPort(string checkingSerialPort);

        void SetCheckingOverEth(bool checkinOverTcp);

        /// <summary>
        /// Процент выполнения, 0 - 100
        /// </summary>
        void SetProgress(int progress);
    }
}
