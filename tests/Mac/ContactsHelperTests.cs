/*
 * Checks that the Google contacts helper returns no access token when no one is signed in, after
 * the Mac assembly is registered with the locator.
 */
using System.Threading.Tasks;
using DYMO.Application.Shared.Helpers;
using DYMO.CrossPlatform.Common.ServiceLocator;
using Xunit;

namespace DYMO.Tests.Mac
{
    public class ContactsHelperTests
    {
        [Fact]
        public async Task WithoutSignInNoTokenIsGiven()
        {
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.Application.Mac");

            Assert.Null(await new GoogleContactsHelper().GetAccessToken(default));
        }
    }
}
