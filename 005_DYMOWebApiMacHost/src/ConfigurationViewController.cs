/*
 * Drives the settings window. Load fills the language list and the port controls. The handlers
 * keep the port field in step with the stepper and relabel the window when the language changes.
 * OK writes the choices into the settings object passed to Load and ends the modal session with
 * code 1, while Cancel ends it with code 0. This class only writes that object and never saves it;
 * the caller decides from the modal code whether to merge it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AppKit;
using DYMO.WebApi.Server;
using DYMO.WebApi.Server.Resources;
using Foundation;

namespace DYMO.WebApi.Mac.Host
{
    [Register("ConfigurationViewController")]
    public class ConfigurationViewController : NSViewController
    {
        /// <summary>
        /// Settings copy handed in by Load; OK and language changes write into it.
        /// </summary>
        private Server.Settings _settings;
        /// <summary>
        /// Cultures in the same order as the combo box entries, so a combo box index is also an
        /// index here.
        /// </summary>
        private IEnumerable<CultureInfo> _languages;

        public ConfigurationViewController(IntPtr handle) : base(handle)
        {
        }

        public NSWindow Window => View.Window;

        [Outlet]
        private NSButton btnCancel { get; set; }

        [Outlet]
        private NSButton btnOk { get; set; }

        [Outlet]
        private NSButton btnUseSinglePort { get; set; }

        [Outlet]
        private NSComboBox cbxLanguage { get; set; }

        [Outlet]
        private NSStepper stpPort { get; set; }

        [Outlet]
        private NSTextField txtLanguage { get; set; }

        [Outlet]
        private NSTextField txtPort { get; set; }

        public void Load(Server.Settings settings)
        {
            _settings = settings;
            // Each language code from the settings becomes a CultureInfo; GetCultureInfo throws on
            // a name it does not know.
            _languages = settings.Languages.Select(CultureInfo.GetCultureInfo);
            
            cbxLanguage.VisibleItems = 20;
            cbxLanguage.Completes = true;
            // With UsesDataSource on, the combo box asks CultureInfoDataSource for its items and
            // completions instead of holding its own list.
            cbxLanguage.UsesDataSource = true;
            cbxLanguage.DataSource = new CultureInfoDataSource(_languages);
            // Selects the entry whose culture name equals the saved language, or passes -1 when
            // none matches.
            cbxLanguage.SelectItem(IndexOfCurrentLanguage());
            SetLanguage(_settings.LanguageInfo);
            // The port controls are read from the shared default settings, while the language
            // comes from the settings passed in.
            btnUseSinglePort.State = Server.Settings.Default.ForcePort ? NSCellStateValue.On : NSCellStateValue.Off;
            stpPort.IntValue = Server.Settings.Default.PortNumber;
            txtPort.StringValue = stpPort.IntValue.ToString();
            SetPortEnabled();
        }

        /// <summary>
        /// Walks the cultures in list order and compares each culture's name, such as "de-DE", to
        /// the saved language string. It returns the index of the first match.
        /// </summary>
        private int IndexOfCurrentLanguage()
        {
            var arr = _languages.ToArray();
            for (var i = 0; i < arr.Length; i++)
                if (arr.ElementAt(i).ToString().Equals(_settings.Language))
                    return i;
            return -1;
        }


        /// <summary>
        /// Serves the cultures' native names to the combo box; each position in its list matches
        /// the same position in _languages.
        /// </summary>
        private class CultureInfoDataSource : NSComboBoxDataSource
        {
            private readonly List<string> list;

            public CultureInfoDataSource(IEnumerable<CultureInfo> languages)
            {
                list = new List<string>();
                foreach (var lang in languages)
                {
                    list.Add(lang.NativeName);
                }
            }

            public override string CompletedString(NSComboBox comboBox, string uncompletedString)
            {
                // Returns the first native name that starts with the typed text, ignoring case;
                // for example, "deu" could complete to "Deutsch". Returns null when nothing
                // matches.
                return list.Find(n => n.StartsWith(uncompletedString, StringComparison.InvariantCultureIgnoreCase));
            }

            public override nint ItemCount(NSComboBox comboBox)
            {
                return list.Count;
            }

            public override nint IndexOfItem(NSComboBox comboBox, string value)
            {
                // The lookup is exact but ignores case; it gives -1 when the text matches no name.
                return list.FindIndex(n => n.Equals(value, StringComparison.InvariantCultureIgnoreCase));
            }

            public override NSObject ObjectValueForItem(NSComboBox comboBox, nint index)
            {
                return (NSString) list[(int)index];
            }
        }


        /// <summary>
        /// Switching the thread's UI culture makes the resource strings resolve in that language,
        /// and then every label is reset from them.
        /// </summary>
        private void SetLanguage(CultureInfo lang)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = lang;
            Window.Title = Strings.AppTitle;
            txtLanguage.StringValue = Strings.SettingsLanguage;
            btnUseSinglePort.Title = Strings.SettingsSinglePort;
            btnOk.Title = Strings.SettingsOK;
            btnCancel.Title = Strings.SettingsCancel;
        }


        private void SetPortEnabled()
        {
            // The stepper and the text field can be edited only while the single-port box is
            // checked.
            var state = btnUseSinglePort.State == NSCellStateValue.On;
            stpPort.Enabled = state;
            txtPort.Enabled = state;
            // Unchecking drops any typed text and shows the stepper value again.
            if (!state) txtPort.StringValue = stpPort.IntValue.ToString();
        }

        [Action("OnCancelClick:")]
        private void OnCancelClick(NSObject sender)
        {
            // Code 0 tells the caller the dialog was cancelled, so the copied settings are not
            // merged.
            NSApplication.SharedApplication.StopModalWithCode(0);
            Window.Close();
        }

        [Action("OnLanguageChanged:")]
        private void OnLanguageChanged(NSObject sender)
        {
            // A negative index means the typed text matched no entry, so the previous language
            // stays.
            if (cbxLanguage.SelectedIndex < 0) return;
            _settings.LanguageInfo = _languages.ElementAt((int)cbxLanguage.SelectedIndex);
            SetLanguage(_settings.LanguageInfo);
        }

        [Action("OnOkClick:")]
        private void OnOkClick(NSObject sender)
        {
            // When the single-port box is unchecked, the stepper value is used as it is.
            var result = stpPort.IntValue;
            if (btnUseSinglePort.State == NSCellStateValue.On)
            {
                // Only whole numbers from 41951 to 41960 are accepted; "41961" and "abc" both
                // fail.
                var portValid = int.TryParse(txtPort.StringValue, out result) && result >= 41951 && result <= 41960;
                if (!portValid)
                {
                    var alert = new NSAlert() { AlertStyle = NSAlertStyle.Warning, InformativeText = Strings.ErrorInvalidPortNumber };
                    alert.AddButton(Strings.SettingsOK);
                    // The warning is a sheet on this window and the dialog stays open. When the
                    // sheet is dismissed, the port field gets focus back with its text selected
                    // for retyping.
                    alert.BeginSheet(Window, (response) =>
                    {
                        Window.MakeFirstResponder(txtPort);
                        txtPort.SelectText(this);
                    });
                    return;
                }
                // The typed port is the one saved.
                stpPort.IntValue = result;
            }
            // The stored port is the chosen port clamped to 41951–41960: 41965 becomes 41960,
            // and 0 becomes 41951.
            _settings.PortNumber = Math.Max(Math.Min(result, 41960), 41951);
            _settings.ForcePort = btnUseSinglePort.State == NSCellStateValue.On;
            // Code 1 signals acceptance, which lets the caller merge and save the settings.
            NSApplication.SharedApplication.StopModalWithCode(1);
            Window.Close();
        }

        [Action("OnPortClick:")]
        private void OnPortClick(NSObject sender)
        {
            // The stepper drives the text field; typed text is read back only on OK.
            txtPort.StringValue = stpPort.IntValue.ToString();
        }

        [Action("OnUseSinglePortClick:")]
        private void OnUseSinglePortClick(NSObject sender)
        {
            SetPortEnabled();
        }

        /// <summary>
        /// Disposes each outlet that is set and clears it, so a second call finds nothing left to
        /// release.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (btnCancel != null)
            {
                btnCancel.Dispose();
                btnCancel = null;
            }

            if (btnOk != null)
            {
                btnOk.Dispose();
                btnOk = null;
            }

            if (btnUseSinglePort != null)
            {
                btnUseSinglePort.Dispose();
                btnUseSinglePort = null;
            }

            if (cbxLanguage != null)
            {
                cbxLanguage.Dispose();
                cbxLanguage = null;
            }

            if (stpPort != null)
            {
                stpPort.Dispose();
                stpPort = null;
            }

            if (txtLanguage != null)
            {
                txtLanguage.Dispose();
                txtLanguage = null;
            }

            if (txtPort != null)
            {
                txtPort.Dispose();
                txtPort = null;
            }
        }
    }
}
