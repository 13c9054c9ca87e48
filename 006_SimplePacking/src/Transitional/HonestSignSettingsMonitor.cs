/*
 * Copies stored HonestSign settings onto a live HonestSign object, either when a change
 * notification arrives or on demand after fetching them from the settings service. Both paths go
 * through one shared step that copies the flags and ids directly. That step then resolves the
 * certificate and the product group by matching them against what the HonestSign object currently
 * offers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SimplePacking.Model.Common.Services.HonestSign;
using SimplePacking.Model.Common.Services.Settings;

namespace SimplePacking.Transitional
{
	class HonestSignSettingsMonitor : ISettingsMonitor<HonestSignSettings>
	{
		public HonestSignSettingsMonitor(HonestSign.HonestSign honestSign, ISettingsService settingsService)
		{
			m_honestSign = honestSign;
			m_settingsService = settingsService;
		}
		public Task HandleSettingsChanged(HonestSignSettings settings, CancellationToken a)
		{
			SyncSettingsCore(settings);
			return Task.CompletedTask;
		}

		public async Task SyncSettingsAsync(CancellationToken ct)
		{
			var r = await m_settingsService.GetSettingsAsync<HonestSignSettings>(ct);
			// A failed fetch leaves the current HonestSign settings unchanged.
			if (r.IsSuccess)
				SyncSettingsCore(r.Value);
		}
		private void SyncSettingsCore(HonestSignSettings settings)
		{
			m_honestSign.Settings.IsSandbox = settings.UseSandbox;
			m_honestSign.Settings.ConnIdentifier = settings.ConnectionId;
			m_honestSign.Settings.OMSId = settings.OMSID;
			var certificates = m_honestSign.GetCertificates();
			// The stored thumbprint is matched against the available certificates, but the serial
			// number is what gets stored; with no match the setting becomes null.
			m_honestSign.Settings.Certificate = certificates.FirstOrDefault(cert => cert.X509Certificate2.Thumbprint == settings.CertificateThumbprint)?.X509Certificate2.SerialNumber;
			// A group must match on API value, template and API name together; a null stored group
			// or no match sets the product group to null.
			m_honestSign.Settings.ProductGroup = m_honestSign.ProductGroupItems.FirstOrDefault(gr => settings.ProductGroup != null && gr.ApiValue == settings.ProductGroup.ApiValue && gr.TemplateOfMarkingCodes == settings.ProductGroup.TemplateOfMarkingCodes && gr.ApiName == settings.ProductGroup.ApiName);
			
		}

		private readonly HonestSign.HonestSign m_honestSign;
		private readonly ISettingsService m_settingsService;
	}
}
