using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DymoSDK
{
    /// <summary>
    /// Entry point of the SDK.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// Adds the label engine's assemblies to the service locator; call once before the SDK's
        /// printers or labels are used.
        /// </summary>
        public static void Init()
        {
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.LabelAPI");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.LabelAPI.Skia");
        }
    }
}
