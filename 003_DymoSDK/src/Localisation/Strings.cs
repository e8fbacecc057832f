/*
 * Exposes the SDK's localised roll-status texts by looking each one up by key in the resource set
 * DymoSDK.Localisation.Strings of this assembly; every lookup passes Culture, and while Culture is
 * null the ResourceManager uses the current UI culture.
 */
namespace DymoSDK.Localisation
{
    /// <summary>
    /// Localised texts of the SDK, read from Strings.resx.
    /// </summary>
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Strings()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and cached in resourceMan, so later
                // lookups reuse the same instance.
                if (object.Equals(null, resourceMan))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DymoSDK.Localisation.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ValidRollDetected => ResourceManager.GetString("ValidRollDetected", Culture);

        public static string LabelsRollNotDetected => ResourceManager.GetString("LabelsRollNotDetected", Culture);

        public static string LabelsRollNotPresentInPrinter => ResourceManager.GetString("LabelsRollNotPresentInPrinter", Culture);
    }
}
