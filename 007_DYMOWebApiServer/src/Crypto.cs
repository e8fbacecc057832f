using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace DYMO.WebApi.Server
{
    /// <summary>
    /// Makes the service's certificates: a root CA and the exchange (TLS) certificate it signs for
    /// the loopback address. Their serial numbers are fixed so they can be found and removed later.
    /// </summary>
    public static class Crypto
    {
        #region Constants

        public const string RootSerial = "44594D4F00000001";
        public const string ExchangeSerial = "44594D4F00000002";

        private const string RootSubject = "CN=DYMO Web Service Root CA";
        private const string ExchangeSubject = "CN=localhost";

        #endregion

        #region Methods

        public static X509Certificate2 GenerateRootCert()
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest(RootSubject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            var now = DateTimeOffset.UtcNow;
            using var cert = request.Create(request.SubjectName, X509SignatureGenerator.CreateForRSA(key, RSASignaturePadding.Pkcs1), now.AddDays(-1), now.AddYears(10), Convert.FromHexString(RootSerial));
            return cert.CopyWithPrivateKey(key);
        }

        public static X509Certificate2 GenerateExchangeCert(X509Certificate2 root)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest(ExchangeSubject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            var now = DateTimeOffset.UtcNow;
            using var cert = request.Create(root, now.AddDays(-1), now.AddYears(5), Convert.FromHexString(ExchangeSerial));
            return cert.CopyWithPrivateKey(key);
        }

        /// <summary>
        /// The certificate loaded again with the given key storage flags, with or without its private
        /// key. The friendly name is kept where the platform stores one (Windows).
        /// </summary>
        public static X509Certificate2 ToNetCertificate(X509Certificate2 cert, bool includePrivateKey, X509KeyStorageFlags flags, string friendlyName)
        {
            var result = includePrivateKey
                ? X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null, flags)
                : X509CertificateLoader.LoadCertificate(cert.Export(X509ContentType.Cert));
            if (OperatingSystem.IsWindows())
            {
                result.FriendlyName = friendlyName;
            }
            return result;
        }

        #endregion
    }
}
