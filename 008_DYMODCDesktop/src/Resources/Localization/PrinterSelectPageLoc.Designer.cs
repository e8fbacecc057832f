namespace DYMO.DCDesktop.Resources.Localization {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PrinterSelectPageLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PrinterSelectPageLoc() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DYMO.DCDesktop.Resources.Localization.PrinterSelectPageLoc", typeof(PrinterSelectPageLoc).Assembly);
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
        ///   Looks up a localized string similar to Available printers.
        /// </summary>
        public static string AvailablePrinters {
            get {
                return ResourceManager.GetString("AvailablePrinters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No printers.
        /// </summary>
        public static string NoPrinters {
            get {
                return ResourceManager.GetString("NoPrinters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer instructions.
        /// </summary>
        public static string PrinterInstructions {
            get {
                return ResourceManager.GetString("PrinterInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer name hint.
        /// </summary>
        public static string PrinterNameHint {
            get {
                return ResourceManager.GetString("PrinterNameHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer name tooltip.
        /// </summary>
        public static string PrinterNameTooltip {
            get {
                return ResourceManager.GetString("PrinterNameTooltip", resourceCulture);
            }
        }
    }
}
