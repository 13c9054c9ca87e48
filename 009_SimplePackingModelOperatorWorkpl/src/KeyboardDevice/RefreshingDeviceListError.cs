using FluentResults;

namespace SimplePacking.Model.OperatorWorkplace.Services.KeyboardDevice
{
    /// <summary>
    /// Не удалось обновить список клавиатурных устройств
    /// </summary>
    public class RefreshingDeviceListError : Error
    {
    }
}
