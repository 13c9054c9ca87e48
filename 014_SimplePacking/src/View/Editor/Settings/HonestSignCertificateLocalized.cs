/*
 * Pairs an HonestSignCertificate with a display string, letting ISettingsView list certificates by
 * that name while a selection still yields the certificate object.
 */
using SimplePacking.Model.Common.Services.HonestSign;

namespace SimplePacking.View.Editor.Settings
{
    public class HonestSignCertificateLocalized
    {
        public HonestSignCertificate Certificate { get; }
        public string DisplayName { get; }

        public HonestSignCertificateLocalized(HonestSignCertificate certificate, string displayName)
        {
          Certificate = certificate;
          DisplayName = displayName;
        }
    }
}
