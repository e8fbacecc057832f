using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace DYMO.WebApi.Server
{
    public static class CertificateHelpers
    {
        /// <summary>
        /// The certificates with the given serial number in the store; none when the store cannot be
        /// opened on this platform.
        /// </summary>
        public static X509Certificate2Collection FindCertificates(StoreLocation location, StoreName name, string serialNumber)
        {
            try
            {
                using var store = new X509Store(name, location);
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                return store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
            }
            catch (CryptographicException)
            {
                return new X509Certificate2Collection();
            }
        }
    }
}
