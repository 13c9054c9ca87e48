namespace SimplePacking.Model.Services.License
{
    /// <summary>
    /// A packing device as reported by, or sent to, the licensing server.
    /// </summary>
    public class Device
    {
        /// <summary>
        ///     Код, идентифицирующий устройство. Предлагается серийный номер от PackShield.
        /// </summary>
        public string? DeviceCode { get; set; }

        /// <summary>
        ///     Имя устройства.
        /// </summary>
        public string? Name { get; set; }
    }
}
