namespace SimplePacking.Model.Common.Services.Credentials
{
    /// <summary>
    /// Данные для авторизации WildberriesApi
    /// </summary>
    public class WildberriesCreds
    {
        /// <summary>
        /// Токен
        /// </summary>
        public string? Token { get; set; }
    }
}
