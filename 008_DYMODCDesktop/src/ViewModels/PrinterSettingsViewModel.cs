/*
 * Edits the default print settings: copies, mirror, collate, auto-cut and a print quality shown as
 * localized text. Initialize copies each field from the stored PrintSettings and turns the quality
 * enum into its display string. Commit builds a new PrintSettings from the current values, parsing
 * the string back to the enum, and stores it as a whole.
 */
using System.Collections.Generic;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    public class PrinterSettingsViewModel : BasePreferenceVM
    {
        /// <summary>
        /// The list order here sets the order of the choices; the same strings are the keys
        /// ParsePrintQuality compares against, so a displayed entry and its parse must use the same
        /// resource.
        /// </summary>
        private readonly List<string> _printQualities = new List<string>
        {
            PrintSettingsLoc.PQAuto,
            PrintSettingsLoc.PQText,
            PrintSettingsLoc.PQBarcode
        };

        public override string Message => PreferencesLoc.PrinterSettingsLongText;

        #region Public Properties
        private int _numCopies;
        public int NumCopies
        {
            get => _numCopies;
            set
            {
                _numCopies = value;
                OnPropertyChanged(nameof(NumCopies));
            }
        }

        private bool _mirror;
        public bool Mirror
        {
            get => _mirror;
            set
            {
                _mirror = value;
                OnPropertyChanged(nameof(Mirror));
            }
        }

        private bool _collate;
        public bool Collate
        {
            get => _collate;
            set
            {
                _collate = value;
                OnPropertyChanged(nameof(Collate));
            }
        }

        private bool _autoCut;
        public bool AutoCut
        {
            get => _autoCut;
            set
            {
                _autoCut = value;
                OnPropertyChanged(nameof(AutoCut));
            }
        }

        public List<string> PrintQualities => _printQualities;

        /// <summary>
        /// Starts as the Auto text so the picker shows a choice before Initialize runs.
        /// </summary>
        private string _printQuality = PrintSettingsLoc.PQAuto;

        public string PrintQuality
        {
            get => _printQuality;
            set
            {
                _printQuality = value;
                OnPropertyChanged(nameof(PrintQuality));
            }
        }

        public override string Title => PreferencesLoc.PrinterSettings;

        #endregion  
        #region Init

        public override void Initialize()
        {
            var printSettings = DesktopPreferenceService.PrintSettings;
            NumCopies = printSettings.NumCopies;
            Mirror = printSettings.Mirror;
            Collate = printSettings.Collate;
            AutoCut = printSettings.AutoCut;
            // An enum value outside the three known ones maps to null, which leaves the picker
            // with no selection; Commit would then parse that null as Auto.
            PrintQuality = PrintQualityToDisplayText(DesktopPreferenceService.PrintSettings.PrintQuality);
        }
        #endregion  

        private string PrintQualityToDisplayText(EDesktopPrintQuality input)
        {
            switch (input)
            {
                case EDesktopPrintQuality.Auto:
                    return PrintSettingsLoc.PQAuto;
                case EDesktopPrintQuality.Barcode:
                    return PrintSettingsLoc.PQBarcode;
                case EDesktopPrintQuality.Text:
                    return PrintSettingsLoc.PQText;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matching uses exact, case-sensitive equality with the current localized texts, and null
        /// or any unmatched text falls back to Auto. Example: the PQBarcode text yields Barcode,
        /// and any other text yields Auto.
        /// </summary>
        private EDesktopPrintQuality ParsePrintQuality(string input)
        {
            if (input != null)
            {
                if (input.Equals(PrintSettingsLoc.PQAuto))
                {
                    return EDesktopPrintQuality.Auto;
                }
                else if (input.Equals(PrintSettingsLoc.PQText))
                {
                    return EDesktopPrintQuality.Text;
                }
                else if (input.Equals(PrintSettingsLoc.PQBarcode))
                {
                    return EDesktopPrintQuality.Barcode;
                }
                else
                {
                    return EDesktopPrintQuality.Auto;
                }
            }
            else
            {
                return EDesktopPrintQuality.Auto;
            }
        }

        #region Commit

        public override void Commit()
        {
            // A fresh object is stored rather than the loaded one being edited, so the five fields
            // set here are written together and any other property keeps the value the constructor
            // gives it.
            var printSettings = new PrintSettings
            {
                NumCopies = NumCopies,
                Mirror = Mirror,
                Collate = Collate,
                AutoCut = AutoCut,
                PrintQuality = ParsePrintQuality(PrintQuality)
            };

            DesktopPreferenceService.PrintSettings = printSettings;
        }

        #endregion
    }
}
