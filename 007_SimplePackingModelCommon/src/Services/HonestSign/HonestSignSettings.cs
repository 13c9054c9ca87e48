namespace SimplePacking.Model.Common.Services.HonestSign;

/// <summary>
/// Настройки
/// </summary>
public class HonestSignSettings
{
    /// <summary>
    /// Код ОМС
    /// </summary>
    public string? OMSID { get; set; }

    /// <summary>
    /// Код-id
    /// </summary>
    public string? ConnectionId { get; set; }

    /// <summary>
    /// Отпечаток сертификата
    /// </summary>
    public string? CertificateThumbprint { get; set; }

    /// <summary>
    /// Товарная группа
    /// </summary>
    public HonestSignProductGroup? ProductGroup { get; set; }

    /// <summary>
    /// использовать песочницу
    /// </summary>
    public bool UseSandbox { get; set; }
}
