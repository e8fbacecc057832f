using System.IO;
using DYMO.WebApi.Mac.Host;
using Xunit;

namespace DYMO.Tests.WebApiHost
{
    /// <summary>The certificate setup that the menu-bar host's /i switch runs.</summary>
    public class CertificateSetupTests
    {
        [Fact]
        public void SetupMakesEachFirefoxProfileTrustTheSystemsRoots()
        {
            using var home = new TempHome();
            string profile = Path.Combine(home.Path, "Library", "Application Support", "Firefox", "Profiles", "a1b2.default");
            Directory.CreateDirectory(profile);

            DymoWebApiContext.Setup();

            Assert.Contains("security.enterprise_roots.enabled", File.ReadAllText(Path.Combine(profile, "user.js")));
            // The exchange certificate with its private key, left for the install script: its owner's alone.
            Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode("/tmp/DYMOService.pfx"));
        }
    }
}
