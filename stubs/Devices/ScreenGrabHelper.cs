// Stand-in for the platform screen grab: there is no screen to pick from, so nothing is captured.
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.Application.AllPlatforms.Helpers
{
    [DYMOExport(typeof(IScreenGrabHelper))]
    public class ScreenGrabHelper : IScreenGrabHelper
    {
        public string GetBase64Image() => null;
    }
}
