/*
 * Wraps an X509 certificate and exposes its issuer, subject, expiry, thumbprint and serial number;
 * equality and hashing are taken from the wrapped certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace SimplePacking.Model.Common.Services.HonestSign;

/// <summary>
/// Сертификат
/// </summary>
public class HonestSignCertificate
{
    /// <summary>
    /// Never reassigned after construction; the constructor does not check for null, so a null
    /// certificate makes every property throw.
    /// </summary>
    private readonly X509Certificate2 _certificate;

    /// <summary>
    /// Выдавший
    /// </summary>
    public string Issuer => _certificate.Issuer;

    /// <summary>
    /// Субъект
    /// </summary>
    public string Subject => _certificate.Subject;

    /// <summary>
    /// Истекает
    /// </summary>
    public DateTime NotAfter => _certificate.NotAfter;

    /// <summary>
    /// Отпечаток
    /// </summary>
    public string Thumprint => _certificate.Thumbprint;

    /// <summary>
    /// Серийный номер
    /// </summary>
    public string SerialNumber => _certificate.SerialNumber;

    /// <summary>
    /// The constructor is internal, so code outside this assembly gets instances only from code
    /// here, such as HonestSignService.GetCertificatesAsync.
    /// </summary>
    internal HonestSignCertificate(X509Certificate2 x509Certificate2)
        => _certificate = x509Certificate2;

    /// <summary>
    /// Проверяет на эквивалетность
    /// </summary>
    /// <param name="obj">Объект</param>
    /// <returns>Признак эквивалетности</returns>
    public override bool Equals(object obj)
        => obj is HonestSignCertificate certificate
        && certificate._certificate.Equals(_certificate);

    /// <summary>
    /// Рассчитывает хэшкод
    /// </summary>
    /// <returns>Хэшкод</returns>
    public override int GetHashCode() => _certificate.GetHashCode();
}
