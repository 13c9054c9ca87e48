/*
 * Wraps an X509Certificate2 for display in a list and builds a short label from the certificate's
 * subject, issuer and expiry date. Items compare equal when their wrapped certificates are equal,
 * and GetHashCode follows the same rule so that Equals and hashing agree.
 */
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace HonestSign
{
    public class CertificateComboBoxItem
    {
        /// <summary>
        /// Сертификат
        /// </summary>
        public X509Certificate2 X509Certificate2 { get; private set; }

        public CertificateComboBoxItem(X509Certificate2 x509Certificate2)
        {
            X509Certificate2 = x509Certificate2;
        }

        /// <summary>
        /// Описание предназначения сертификата
        /// </summary>
        public string FriendlyName
        {
            get
            {
                // FriendlyName forwards to ToString, so both give the same label.
                return ToString();
            }
        }

        /// <summary>
        /// Полное имя
        /// </summary>
        public override string ToString()
        {
            try
            {
                var builder = new StringBuilder();
                // The subject is split on every comma, quoted or not; the fourth part is used only
                // when there are at least five parts, and "CN=" and doubled quote marks are
                // stripped from it.
                var parts = X509Certificate2.Subject.Split(',');

                if (parts.Length > 4)
                {
                    builder.Append("Объект: " + parts[3].Replace("CN=", string.Empty).Replace("\"\"", string.Empty));
                }

                parts = X509Certificate2.Issuer.Split(',');

                // The issuer's first part is used only when the issuer splits into at least two
                // parts.
                if (parts.Length > 1)
                {
                    builder.Append(" Издатель: " + parts[0].Replace("CN=", string.Empty));
                }

                builder.Append(" Годен до: " + X509Certificate2.NotAfter.ToString("dd.MM.yyyy"));

                return builder.ToString();
            }
            catch (System.Exception)
            {
            }

            // Reached only when the try block throws; the label then falls back to the raw issuer,
            // subject and both validity dates, joined by spaces.
            return $"{X509Certificate2.Issuer} {X509Certificate2.Subject} {X509Certificate2.NotBefore} {X509Certificate2.NotAfter}";
        }

        public override bool Equals(object? obj)
        {
            // An exact type match is required, so an instance of a derived type never equals a
            // base instance.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return (obj as CertificateComboBoxItem).X509Certificate2.Equals(X509Certificate2);
        }

        public override int GetHashCode()
        {
            return X509Certificate2.GetHashCode();
        }
    }
}
