using System;
using System.Collections.Generic;

using SimplePacking.View.Base;

namespace SimplePacking.View.OperatorWorkplace.Settings
{
    /// <summary>
    /// Окно настроек весов
    /// </summary>
    public interface IScalesSettingsView : IView
    {
        /// <summary>
        /// Пользователь сохраняет настройки; презентер читает их из свойств
        /// </summary>
        event EventHandler<EventArgs> ApplySettings;

        bool UseScales { get; set; }

        /// <summary>
        /// GUID плагина весов, один из переданных в SetAvailableScales
        /// </summary>
        string ScaleId { get; set; }

        bool ConnectionOverTcp { get; set; }

        string SerialPort { get; set; }

        string TcpAddress { get; set; }

        int TcpPort { get; set; }

        bool UseWeightProcessor { get; set; }

        decimal MinWeight { get; set; }

        decimal Tolerance { get; set; }

        /// <summary>
        /// Названия моделей весов по GUID плагина
        /// </summary>
        void SetAvailableScales(IDictionary<string, string> scales);

        void SetAvailableSerialPorts(string[] serialPorts);
    }
}
