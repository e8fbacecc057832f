namespace DYMO.WebApi.Server.Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DYMO.WebApi.Server.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }
        
        public static string ErrorInvalidPortNumber {
            get {
                return ResourceManager.GetString("ErrorInvalidPortNumber", resourceCulture);
            }
        }
        
        public static string ErrorNoExchangeCert {
            get {
                return ResourceManager.GetString("ErrorNoExchangeCert", resourceCulture);
            }
        }
        
        public static string ErrorNoPlatformBridge {
            get {
                return ResourceManager.GetString("ErrorNoPlatformBridge", resourceCulture);
            }
        }
        
        public static string ErrorNoPorts {
            get {
                return ResourceManager.GetString("ErrorNoPorts", resourceCulture);
            }
        }
        
        public static string ErrorNoRootCert {
            get {
                return ResourceManager.GetString("ErrorNoRootCert", resourceCulture);
            }
        }
        
        public static string ErrorNotListening {
            get {
                return ResourceManager.GetString("ErrorNotListening", resourceCulture);
            }
        }
        
        public static string ErrorProgramTerminated {
            get {
                return ResourceManager.GetString("ErrorProgramTerminated", resourceCulture);
            }
        }
        
        public static string ErrorRestartFailed {
            get {
                return ResourceManager.GetString("ErrorRestartFailed", resourceCulture);
            }
        }
        
        public static string ErrorServiceStart {
            get {
                return ResourceManager.GetString("ErrorServiceStart", resourceCulture);
            }
        }
        
        public static string ErrorServiceStartFailed {
            get {
                return ResourceManager.GetString("ErrorServiceStartFailed", resourceCulture);
            }
        }
        
        public static string MenuConfigure {
            get {
                return ResourceManager.GetString("MenuConfigure", resourceCulture);
            }
        }
        
        public static string MenuDiagnose {
            get {
                return ResourceManager.GetString("MenuDiagnose", resourceCulture);
            }
        }
        
        public static string MenuElevate {
            get {
                return ResourceManager.GetString("MenuElevate", resourceCulture);
            }
        }
        
        public static string MenuExit {
            get {
                return ResourceManager.GetString("MenuExit", resourceCulture);
            }
        }
        
        public static string MenuResetWebService {
            get {
                return ResourceManager.GetString("MenuResetWebService", resourceCulture);
            }
        }
        
        public static string MenuStartService {
            get {
                return ResourceManager.GetString("MenuStartService", resourceCulture);
            }
        }
        
        public static string MenuStopService {
            get {
                return ResourceManager.GetString("MenuStopService", resourceCulture);
            }
        }
        
        public static string ServiceCheckOkResponse {
            get {
                return ResourceManager.GetString("ServiceCheckOkResponse", resourceCulture);
            }
        }
        
        public static string ServiceCheckOkText {
            get {
                return ResourceManager.GetString("ServiceCheckOkText", resourceCulture);
            }
        }
        
        public static string ServiceStatusRunning {
            get {
                return ResourceManager.GetString("ServiceStatusRunning", resourceCulture);
            }
        }
        
        public static string ServiceStatusStopped {
            get {
                return ResourceManager.GetString("ServiceStatusStopped", resourceCulture);
            }
        }
        
        public static string SettingsAutostart {
            get {
                return ResourceManager.GetString("SettingsAutostart", resourceCulture);
            }
        }
        
        public static string SettingsCancel {
            get {
                return ResourceManager.GetString("SettingsCancel", resourceCulture);
            }
        }
        
        public static string SettingsLanguage {
            get {
                return ResourceManager.GetString("SettingsLanguage", resourceCulture);
            }
        }
        
        public static string SettingsOK {
            get {
                return ResourceManager.GetString("SettingsOK", resourceCulture);
            }
        }
        
        public static string SettingsSinglePort {
            get {
                return ResourceManager.GetString("SettingsSinglePort", resourceCulture);
            }
        }
        
        public static string TokenAdmin {
            get {
                return ResourceManager.GetString("TokenAdmin", resourceCulture);
            }
        }
        
        public static string TokenUser {
            get {
                return ResourceManager.GetString("TokenUser", resourceCulture);
            }
        }

        public static string SystemExtensionBlockedButton {
            get {
                return ResourceManager.GetString("SystemExtensionBlockedButton", resourceCulture);
            }
        }

        public static string SystemExtensionBlockedButton_macOS15 {
            get {
                return ResourceManager.GetString("SystemExtensionBlockedButton_macOS15", resourceCulture);
            }
        }

        public static string SystemExtensionBlockedText {
            get {
                return ResourceManager.GetString("SystemExtensionBlockedText", resourceCulture);
            }
        }

        public static string SystemExtensionBlockedText_macOS15 {
            get {
                return ResourceManager.GetString("SystemExtensionBlockedText_macOS15", resourceCulture);
            }
        }
        
        public static string SystemExtensionBlockedTitle {
            get {
                return ResourceManager.GetString("SystemExtensionBlockedTitle", resourceCulture);
            }
        }
    }
}
