namespace DYMO.DCDesktop.Resources.Localization {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PreferencesLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PreferencesLoc() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DYMO.DCDesktop.Resources.Localization.PreferencesLoc", typeof(PreferencesLoc).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analytics message.
        /// </summary>
        public static string AnalyticsMessage {
            get {
                return ResourceManager.GetString("AnalyticsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto cut.
        /// </summary>
        public static string AutoCut {
            get {
                return ResourceManager.GetString("AutoCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto cut tooltip.
        /// </summary>
        public static string AutoCutTooltip {
            get {
                return ResourceManager.GetString("AutoCutTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check for updates message.
        /// </summary>
        public static string CheckForUpdatesMessage {
            get {
                return ResourceManager.GetString("CheckForUpdatesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check for updates title.
        /// </summary>
        public static string CheckForUpdatesTitle {
            get {
                return ResourceManager.GetString("CheckForUpdatesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collate.
        /// </summary>
        public static string Collate {
            get {
                return ResourceManager.GetString("Collate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collect data.
        /// </summary>
        public static string CollectData {
            get {
                return ResourceManager.GetString("CollectData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copies.
        /// </summary>
        public static string Copies {
            get {
                return ResourceManager.GetString("Copies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display.
        /// </summary>
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display long text.
        /// </summary>
        public static string DisplayLongText {
            get {
                return ResourceManager.GetString("DisplayLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display message box message.
        /// </summary>
        public static string DisplayMessageBoxMessage {
            get {
                return ResourceManager.GetString("DisplayMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display message box title.
        /// </summary>
        public static string DisplayMessageBoxTitle {
            get {
                return ResourceManager.GetString("DisplayMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to English inches.
        /// </summary>
        public static string EnglishInches {
            get {
                return ResourceManager.GetString("EnglishInches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Improve products.
        /// </summary>
        public static string ImproveProducts {
            get {
                return ResourceManager.GetString("ImproveProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language long text.
        /// </summary>
        public static string LanguageLongText {
            get {
                return ResourceManager.GetString("LanguageLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language message box message.
        /// </summary>
        public static string LanguageMessageBoxMessage {
            get {
                return ResourceManager.GetString("LanguageMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language message box title.
        /// </summary>
        public static string LanguageMessageBoxTitle {
            get {
                return ResourceManager.GetString("LanguageMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock label layout.
        /// </summary>
        public static string LockLabelLayout {
            get {
                return ResourceManager.GetString("LockLabelLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock label layout long text.
        /// </summary>
        public static string LockLabelLayoutLongText {
            get {
                return ResourceManager.GetString("LockLabelLayoutLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locked.
        /// </summary>
        public static string Locked {
            get {
                return ResourceManager.GetString("Locked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metric MM.
        /// </summary>
        public static string MetricMM {
            get {
                return ResourceManager.GetString("MetricMM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mirror.
        /// </summary>
        public static string Mirror {
            get {
                return ResourceManager.GetString("Mirror", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pixels per inch: {0}.
        /// </summary>
        public static string PixelsPerInch {
            get {
                return ResourceManager.GetString("PixelsPerInch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print quality.
        /// </summary>
        public static string PrintQuality {
            get {
                return ResourceManager.GetString("PrintQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer settings.
        /// </summary>
        public static string PrinterSettings {
            get {
                return ResourceManager.GetString("PrinterSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer settings long text.
        /// </summary>
        public static string PrinterSettingsLongText {
            get {
                return ResourceManager.GetString("PrinterSettingsLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore factory settings.
        /// </summary>
        public static string RestoreFactorySettings {
            get {
                return ResourceManager.GetString("RestoreFactorySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore factory settings long text.
        /// </summary>
        public static string RestoreFactorySettingsLongText {
            get {
                return ResourceManager.GetString("RestoreFactorySettingsLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore factory settings message box message.
        /// </summary>
        public static string RestoreFactorySettingsMessageBoxMessage {
            get {
                return ResourceManager.GetString("RestoreFactorySettingsMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore factory settings message box title.
        /// </summary>
        public static string RestoreFactorySettingsMessageBoxTitle {
            get {
                return ResourceManager.GetString("RestoreFactorySettingsMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rulers and guides.
        /// </summary>
        public static string RulersAndGuides {
            get {
                return ResourceManager.GetString("RulersAndGuides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rulers and guides long text.
        /// </summary>
        public static string RulersAndGuidesLongText {
            get {
                return ResourceManager.GetString("RulersAndGuidesLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show guides.
        /// </summary>
        public static string ShowGuides {
            get {
                return ResourceManager.GetString("ShowGuides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show rulers.
        /// </summary>
        public static string ShowRulers {
            get {
                return ResourceManager.GetString("ShowRulers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units of measure.
        /// </summary>
        public static string UnitsOfMeasure {
            get {
                return ResourceManager.GetString("UnitsOfMeasure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units of measure long text.
        /// </summary>
        public static string UnitsOfMeasureLongText {
            get {
                return ResourceManager.GetString("UnitsOfMeasureLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlocked.
        /// </summary>
        public static string Unlocked {
            get {
                return ResourceManager.GetString("Unlocked", resourceCulture);
            }
        }
    }
}
