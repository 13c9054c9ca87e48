/*
 * Application settings form contract: string and bool properties carry logins, tokens and
 * connection settings in both directions. ApplySettings and About signal user actions, and the two
 * Set methods fill the option lists.
 */
using System;

namespace SimplePacking.View.Editor.Settings
{
    public interface ISettingsView: IView, IDisposable
    {
        event EventHandler<EventArgs> ApplySettings;

        event EventHandler<EventArgs> About;

        string SpLicLogin { get; set; }
        string SpLicPassword { get; set; }

        string HonestSignOMSID { get; set; }
        string HonestSignConnectionId { get; set; }
        bool HonestSignUseSandbox { get; set; }
        /// <summary>
        /// Typed as the localized wrappers, so a selected item exposes both its display name and
        /// the underlying model object.
        /// </summary>
        HonestSignProductGroupLocalized SelectedHonestSignProductGroup { get; set; }
        HonestSignCertificateLocalized SelectedHonestSignCertificate { get; set; }

        string OzonClientId { get; set; }
        string OzonApiKey { get; set; }
        string WildberriesToken { get; set; }
        void SetHonestSignAvailableProductGroups(HonestSignProductGroupLocalized[] productGroups);
        void SetHonestSignAvailableCertificates(HonestSignCertificateLocalized[] certificates);
    }
}
