namespace SimplePacking.Model.Common.Services.Credentials
{
    /// <summary>
    /// Данные авторизации для Ozon Api
    /// </summary>
    public class OzonCreds
    {
        /// <summary>
        /// Client Id
        /// </summary>
        public string? ClientId { get; set; }

        /// <summary>
        /// Ключ
        /// </summary>
        public string? ApiKey { get; set; }
    }
}
