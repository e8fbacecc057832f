namespace DYMO.DCDesktop.Resources.Localization {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EditPropertiesLoc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EditPropertiesLoc() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc", typeof(EditPropertiesLoc).Assembly);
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
        ///   Looks up a localized string similar to Above.
        /// </summary>
        public static string Above {
            get {
                return ResourceManager.GetString("Above", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add prefix.
        /// </summary>
        public static string AddPrefix {
            get {
                return ResourceManager.GetString("AddPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add suffix.
        /// </summary>
        public static string AddSuffix {
            get {
                return ResourceManager.GetString("AddSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address updated.
        /// </summary>
        public static string AddressUpdated {
            get {
                return ResourceManager.GetString("AddressUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apple TM.
        /// </summary>
        public static string AppleTM {
            get {
                return ResourceManager.GetString("AppleTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto fit.
        /// </summary>
        public static string AutoFit {
            get {
                return ResourceManager.GetString("AutoFit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Barcode data.
        /// </summary>
        public static string BarcodeData {
            get {
                return ResourceManager.GetString("BarcodeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Barcode doesnt fit.
        /// </summary>
        public static string BarcodeDoesntFit {
            get {
                return ResourceManager.GetString("BarcodeDoesntFit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Barcode is too small message.
        /// </summary>
        public static string BarcodeIsTooSmallMessage {
            get {
                return ResourceManager.GetString("BarcodeIsTooSmallMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below.
        /// </summary>
        public static string Below {
            get {
                return ResourceManager.GetString("Below", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} of {1} characters.
        /// </summary>
        public static string CharCount {
            get {
                return ResourceManager.GetString("CharCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking address.
        /// </summary>
        public static string CheckingAddress {
            get {
                return ResourceManager.GetString("CheckingAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clipart.
        /// </summary>
        public static string Clipart {
            get {
                return ResourceManager.GetString("Clipart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colors on label.
        /// </summary>
        public static string ColorsOnLabel {
            get {
                return ResourceManager.GetString("ColorsOnLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company.
        /// </summary>
        public static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contacts option.
        /// </summary>
        public static string ContactsOption {
            get {
                return ResourceManager.GetString("ContactsOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date format.
        /// </summary>
        public static string DateFormat {
            get {
                return ResourceManager.GetString("DateFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of the week.
        /// </summary>
        public static string DayOfTheWeek {
            get {
                return ResourceManager.GetString("DayOfTheWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Favorites.
        /// </summary>
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        /// </summary>
        public static string Fill {
            get {
                return ResourceManager.GetString("Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First name.
        /// </summary>
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix address.
        /// </summary>
        public static string FixAddress {
            get {
                return ResourceManager.GetString("FixAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix address desc.
        /// </summary>
        public static string FixAddressDesc {
            get {
                return ResourceManager.GetString("FixAddressDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed length.
        /// </summary>
        public static string FixedLength {
            get {
                return ResourceManager.GetString("FixedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Friday.
        /// </summary>
        public static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Google.
        /// </summary>
        public static string Google {
            get {
                return ResourceManager.GetString("Google", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IMB.
        /// </summary>
        public static string IMB {
            get {
                return ResourceManager.GetString("IMB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IMB desc.
        /// </summary>
        public static string IMBDesc {
            get {
                return ResourceManager.GetString("IMBDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IMB error message.
        /// </summary>
        public static string IMBErrorMessage {
            get {
                return ResourceManager.GetString("IMBErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increment.
        /// </summary>
        public static string Increment {
            get {
                return ResourceManager.GetString("Increment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert contact.
        /// </summary>
        public static string InsertContact {
            get {
                return ResourceManager.GetString("InsertContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid data.
        /// </summary>
        public static string InvalidData {
            get {
                return ResourceManager.GetString("InvalidData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label length inch.
        /// </summary>
        public static string LabelLengthInch {
            get {
                return ResourceManager.GetString("LabelLengthInch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label length MM.
        /// </summary>
        public static string LabelLengthMM {
            get {
                return ResourceManager.GetString("LabelLengthMM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label object error message.
        /// </summary>
        public static string LabelObjectErrorMessage {
            get {
                return ResourceManager.GetString("LabelObjectErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label properties.
        /// </summary>
        public static string LabelProperties {
            get {
                return ResourceManager.GetString("LabelProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last name.
        /// </summary>
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage contacts.
        /// </summary>
        public static string ManageContacts {
            get {
                return ResourceManager.GetString("ManageContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage contacts description.
        /// </summary>
        public static string ManageContactsDescription {
            get {
                return ResourceManager.GetString("ManageContactsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin bottom.
        /// </summary>
        public static string MarginBottom {
            get {
                return ResourceManager.GetString("MarginBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin left.
        /// </summary>
        public static string MarginLeft {
            get {
                return ResourceManager.GetString("MarginLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin right.
        /// </summary>
        public static string MarginRight {
            get {
                return ResourceManager.GetString("MarginRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin top.
        /// </summary>
        public static string MarginTop {
            get {
                return ResourceManager.GetString("MarginTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 24-hour time ({0}).
        /// </summary>
        public static string MilitaryTime {
            get {
                return ResourceManager.GetString("MilitaryTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monday.
        /// </summary>
        public static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Num digits.
        /// </summary>
        public static string NumDigits {
            get {
                return ResourceManager.GetString("NumDigits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects.
        /// </summary>
        public static string Objects {
            get {
                return ResourceManager.GetString("Objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outlook.
        /// </summary>
        public static string Outlook {
            get {
                return ResourceManager.GetString("Outlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phonenumber.
        /// </summary>
        public static string Phonenumber {
            get {
                return ResourceManager.GetString("Phonenumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} points.
        /// </summary>
        public static string Points {
            get {
                return ResourceManager.GetString("Points", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print zeros.
        /// </summary>
        public static string PrintZeros {
            get {
                return ResourceManager.GetString("PrintZeros", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent.
        /// </summary>
        public static string Recent {
            get {
                return ResourceManager.GetString("Recent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saturday.
        /// </summary>
        public static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send to printer.
        /// </summary>
        public static string SendToPrinter {
            get {
                return ResourceManager.GetString("SendToPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set margins imperial.
        /// </summary>
        public static string SetMarginsImperial {
            get {
                return ResourceManager.GetString("SetMarginsImperial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set margins metric.
        /// </summary>
        public static string SetMarginsMetric {
            get {
                return ResourceManager.GetString("SetMarginsMetric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show date.
        /// </summary>
        public static string ShowDate {
            get {
                return ResourceManager.GetString("ShowDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show outline.
        /// </summary>
        public static string ShowOutline {
            get {
                return ResourceManager.GetString("ShowOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show text.
        /// </summary>
        public static string ShowText {
            get {
                return ResourceManager.GetString("ShowText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show time.
        /// </summary>
        public static string ShowTime {
            get {
                return ResourceManager.GetString("ShowTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 12-hour time ({0}).
        /// </summary>
        public static string StandardTime {
            get {
                return ResourceManager.GetString("StandardTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start number.
        /// </summary>
        public static string StartNumber {
            get {
                return ResourceManager.GetString("StartNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static date.
        /// </summary>
        public static string StaticDate {
            get {
                return ResourceManager.GetString("StaticDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static date and time.
        /// </summary>
        public static string StaticDateAndTime {
            get {
                return ResourceManager.GetString("StaticDateAndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static time.
        /// </summary>
        public static string StaticTime {
            get {
                return ResourceManager.GetString("StaticTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stretch.
        /// </summary>
        public static string Stretch {
            get {
                return ResourceManager.GetString("Stretch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject.
        /// </summary>
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sunday.
        /// </summary>
        public static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text doesnt fit.
        /// </summary>
        public static string TextDoesntFit {
            get {
                return ResourceManager.GetString("TextDoesntFit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thursday.
        /// </summary>
        public static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time format.
        /// </summary>
        public static string TimeFormat {
            get {
                return ResourceManager.GetString("TimeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool tip label length.
        /// </summary>
        public static string ToolTipLabelLength {
            get {
                return ResourceManager.GetString("ToolTipLabelLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transparent.
        /// </summary>
        public static string Transparent {
            get {
                return ResourceManager.GetString("Transparent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuesday.
        /// </summary>
        public static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URL.
        /// </summary>
        public static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to fix.
        /// </summary>
        public static string UnableToFix {
            get {
                return ResourceManager.GetString("UnableToFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web page.
        /// </summary>
        public static string WebPage {
            get {
                return ResourceManager.GetString("WebPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wednesday.
        /// </summary>
        public static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
    }
}
