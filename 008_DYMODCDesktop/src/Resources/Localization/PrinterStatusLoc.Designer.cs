namespace DYMO.DCDesktop.Resources.Localization {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class PrinterStatusLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PrinterStatusLoc() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DYMO.DCDesktop.Resources.Localization.PrinterStatusLoc", typeof(PrinterStatusLoc).Assembly);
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
        ///   Looks up a localized string similar to Add network.
        /// </summary>
        public static string AddNetwork {
            get {
                return ResourceManager.GetString("AddNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT general.
        /// </summary>
        public static string BTGeneral {
            get {
                return ResourceManager.GetString("BTGeneral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT limited.
        /// </summary>
        public static string BTLimited {
            get {
                return ResourceManager.GetString("BTLimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT off.
        /// </summary>
        public static string BTOff {
            get {
                return ResourceManager.GetString("BTOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bay is empty.
        /// </summary>
        public static string BayIsEmpty {
            get {
                return ResourceManager.GetString("BayIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth disc.
        /// </summary>
        public static string BluetoothDisc {
            get {
                return ResourceManager.GetString("BluetoothDisc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both rolls message.
        /// </summary>
        public static string BothRollsMessage {
            get {
                return ResourceManager.GetString("BothRollsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both sides do not match.
        /// </summary>
        public static string BothSidesDoNotMatch {
            get {
                return ResourceManager.GetString("BothSidesDoNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ca certificate.
        /// </summary>
        public static string CaCertificate {
            get {
                return ResourceManager.GetString("CaCertificate", resourceCulture);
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
        ///   Looks up a localized string similar to Certificate filter.
        /// </summary>
        public static string CertificateFilter {
            get {
                return ResourceManager.GetString("CertificateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate key filter.
        /// </summary>
        public static string CertificateKeyFilter {
            get {
                return ResourceManager.GetString("CertificateKeyFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cipher.
        /// </summary>
        public static string Cipher {
            get {
                return ResourceManager.GetString("Cipher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cipher CCMP AES.
        /// </summary>
        public static string Cipher_CCMP_AES {
            get {
                return ResourceManager.GetString("Cipher_CCMP_AES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cipher CCMP TKIP.
        /// </summary>
        public static string Cipher_CCMP_TKIP {
            get {
                return ResourceManager.GetString("Cipher_CCMP_TKIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cipher TKIP.
        /// </summary>
        public static string Cipher_TKIP {
            get {
                return ResourceManager.GetString("Cipher_TKIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client.
        /// </summary>
        public static string Client {
            get {
                return ResourceManager.GetString("Client", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client certificate.
        /// </summary>
        public static string ClientCertificate {
            get {
                return ResourceManager.GetString("ClientCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client certificate key.
        /// </summary>
        public static string ClientCertificateKey {
            get {
                return ResourceManager.GetString("ClientCertificateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure network.
        /// </summary>
        public static string ConfigureNetwork {
            get {
                return ResourceManager.GetString("ConfigureNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect.
        /// </summary>
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting.
        /// </summary>
        public static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cutter cleaning.
        /// </summary>
        public static string CutterCleaning {
            get {
                return ResourceManager.GetString("CutterCleaning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cutter message.
        /// </summary>
        public static string CutterMessage {
            get {
                return ResourceManager.GetString("CutterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default gateway.
        /// </summary>
        public static string DefaultGateway {
            get {
                return ResourceManager.GetString("DefaultGateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detected.
        /// </summary>
        public static string Detected {
            get {
                return ResourceManager.GetString("Detected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect from network.
        /// </summary>
        public static string DisconnectFromNetwork {
            get {
                return ResourceManager.GetString("DisconnectFromNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect the printer from {0}?.
        /// </summary>
        public static string DisconnectNetworkMessage {
            get {
                return ResourceManager.GetString("DisconnectNetworkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect network title.
        /// </summary>
        public static string DisconnectNetworkTitle {
            get {
                return ResourceManager.GetString("DisconnectNetworkTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download label template.
        /// </summary>
        public static string DownloadLabelTemplate {
            get {
                return ResourceManager.GetString("DownloadLabelTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dynamic.
        /// </summary>
        public static string Dynamic {
            get {
                return ResourceManager.GetString("Dynamic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EAP method.
        /// </summary>
        public static string EAPMethod {
            get {
                return ResourceManager.GetString("EAPMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eap mode peap.
        /// </summary>
        public static string EapMode_Peap {
            get {
                return ResourceManager.GetString("EapMode_Peap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eap mode tls.
        /// </summary>
        public static string EapMode_Tls {
            get {
                return ResourceManager.GetString("EapMode_Tls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eap mode ttls.
        /// </summary>
        public static string EapMode_Ttls {
            get {
                return ResourceManager.GetString("EapMode_Ttls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expose cutter.
        /// </summary>
        public static string ExposeCutter {
            get {
                return ResourceManager.GetString("ExposeCutter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide cutter.
        /// </summary>
        public static string HideCutter {
            get {
                return ResourceManager.GetString("HideCutter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address.
        /// </summary>
        public static string IPAddress {
            get {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP type.
        /// </summary>
        public static string IPType {
            get {
                return ResourceManager.GetString("IPType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identity.
        /// </summary>
        public static string Identity {
            get {
                return ResourceManager.GetString("Identity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LWW virtual name.
        /// </summary>
        public static string LWWVirtualName {
            get {
                return ResourceManager.GetString("LWWVirtualName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan connection.
        /// </summary>
        public static string LanConnection {
            get {
                return ResourceManager.GetString("LanConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network name.
        /// </summary>
        public static string NetworkName {
            get {
                return ResourceManager.GetString("NetworkName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication.
        /// </summary>
        public static string Phase2Authentication {
            get {
                return ResourceManager.GetString("Phase2Authentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication chap.
        /// </summary>
        public static string Phase2Authentication_Chap {
            get {
                return ResourceManager.GetString("Phase2Authentication_Chap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication md 5.
        /// </summary>
        public static string Phase2Authentication_Md5 {
            get {
                return ResourceManager.GetString("Phase2Authentication_Md5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication ms chap.
        /// </summary>
        public static string Phase2Authentication_MsChap {
            get {
                return ResourceManager.GetString("Phase2Authentication_MsChap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication ms chap v 2.
        /// </summary>
        public static string Phase2Authentication_MsChapV2 {
            get {
                return ResourceManager.GetString("Phase2Authentication_MsChapV2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication none.
        /// </summary>
        public static string Phase2Authentication_None {
            get {
                return ResourceManager.GetString("Phase2Authentication_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase 2 authentication pap.
        /// </summary>
        public static string Phase2Authentication_Pap {
            get {
                return ResourceManager.GetString("Phase2Authentication_Pap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer status.
        /// </summary>
        public static string PrinterStatus {
            get {
                return ResourceManager.GetString("PrinterStatus", resourceCulture);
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
        ///   Looks up a localized string similar to Security.
        /// </summary>
        public static string Security {
            get {
                return ResourceManager.GetString("Security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type open.
        /// </summary>
        public static string SecurityType_Open {
            get {
                return ResourceManager.GetString("SecurityType_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPA enterprise.
        /// </summary>
        public static string SecurityType_WPA_Enterprise {
            get {
                return ResourceManager.GetString("SecurityType_WPA-Enterprise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPA PSK.
        /// </summary>
        public static string SecurityType_WPA_PSK {
            get {
                return ResourceManager.GetString("SecurityType_WPA-PSK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPA 2 enterprise.
        /// </summary>
        public static string SecurityType_WPA2_Enterprise {
            get {
                return ResourceManager.GetString("SecurityType_WPA2-Enterprise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPA 2 PSK.
        /// </summary>
        public static string SecurityType_WPA2_PSK {
            get {
                return ResourceManager.GetString("SecurityType_WPA2-PSK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPA 3 enterprise.
        /// </summary>
        public static string SecurityType_WPA3_Enterprise {
            get {
                return ResourceManager.GetString("SecurityType_WPA3-Enterprise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPA 3 PSK.
        /// </summary>
        public static string SecurityType_WPA3_PSK {
            get {
                return ResourceManager.GetString("SecurityType_WPA3-PSK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security type WPS.
        /// </summary>
        public static string SecurityType_WPS {
            get {
                return ResourceManager.GetString("SecurityType_WPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select wireless network.
        /// </summary>
        public static string SelectWirelessNetwork {
            get {
                return ResourceManager.GetString("SelectWirelessNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side is empty.
        /// </summary>
        public static string SideIsEmpty {
            get {
                return ResourceManager.GetString("SideIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static.
        /// </summary>
        public static string Static {
            get {
                return ResourceManager.GetString("Static", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subnet mask.
        /// </summary>
        public static string SubnetMask {
            get {
                return ResourceManager.GetString("SubnetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn on AP.
        /// </summary>
        public static string TurnOnAP {
            get {
                return ResourceManager.GetString("TurnOnAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use both rolls.
        /// </summary>
        public static string UseBothRolls {
            get {
                return ResourceManager.GetString("UseBothRolls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User guide: {0}.
        /// </summary>
        public static string UserGuide {
            get {
                return ResourceManager.GetString("UserGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wps note.
        /// </summary>
        public static string WpsNote {
            get {
                return ResourceManager.GetString("WpsNote", resourceCulture);
            }
        }
    }
}
