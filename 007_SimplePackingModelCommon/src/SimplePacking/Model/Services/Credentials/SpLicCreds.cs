/*
 * The login and password pair that LicenseService sends as HTTP basic authentication.
 */
namespace SimplePacking.Model.Services.Credentials
{
    public class SpLicCreds
    {
        public string? Login { get; set; }
        public string? Password { get; set; }
    }
}
