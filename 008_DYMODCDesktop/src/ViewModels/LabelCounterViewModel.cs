/*
 * Drives the "current label of total" counter and the previous/next buttons. The counter and
 * buttons follow DataService's current data table and CurrentRow. The buttons only move
 * DataService.CurrentRow; the counter numbers change when the table or row change events reach
 * UpdateNumbers.
 */
using System;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Misc;
using System.Globalization;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Services.Events;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.ViewModels
{
    public class LabelCounterViewModel : BaseViewModelWithServices
    {
        private int _currentLabelIndex = 0;
        private int _numberOfLabels;

        private DelegateCommand _prevLabelCommand;
        private DelegateCommand _nextLabelCommand;

        public int CurrentLabelIndex
        {
            get { return _currentLabelIndex; }
            // LabelCountString is also raised, because the text depends on both numbers.
            set { _currentLabelIndex = value; OnPropertyChanged("CurrentLabelIndex"); OnPropertyChanged("LabelCountString"); }
        }

        public int NumberOfLabels
        {
            get { return _numberOfLabels; }
            set { _numberOfLabels = value; OnPropertyChanged("NumberOfLabels"); OnPropertyChanged("LabelCountString"); }
        }

        /// <summary>
        /// Shows the zero-based index as one-based. With CurrentRow 2 of 5 rows, it shows 3, the
        /// localized "of" word, then 5. Both numbers pass through PersianConversion.ToNativeNumber
        /// with the default UI culture.
        /// </summary>
        public string LabelCountString
        {
            get 
            {
                var currentCulture = CultureInfo.DefaultThreadCurrentUICulture;
                return string.Format("{0} {1} {2}", 
                    PersianConversion.ToNativeNumber(this.CurrentLabelIndex + 1, currentCulture),  
                    Resources.Localization.DesktopLoc.Of, 
                    PersianConversion.ToNativeNumber(this.NumberOfLabels, currentCulture));
            }
        }

        public ICommand PrevLabelCommand
        {
            get { return _prevLabelCommand ?? (_prevLabelCommand = new DelegateCommand(OnPrevLabel, CanPrevLabel)); }
        }

        private void OnPrevLabel()
        {
            DataService.CurrentRow--;
        }

        private bool CanPrevLabel()
        {
            // Disabled on the first row, so CurrentRow never drops below 0 through this command.
            return DataService.CurrentRow > 0;
        }

        public ICommand NextLabelCommand
        {
            get { return _nextLabelCommand ?? (_nextLabelCommand = new DelegateCommand(OnNextLabel, CanNextLabel)); }
        }

        private void OnNextLabel()
        {
            DataService.CurrentRow++;
        }

        private bool CanNextLabel()
        {
            // Enabled while a row follows the current one. With 5 rows, next works up to
            // CurrentRow 3 and stops at 4.
            return DataService.CurrentDataTable != null && DataService.CurrentRow < DataService.CurrentDataTable.Rows.Count - 1;
        }

        public LabelCounterViewModel()
        {
            // The counter starts from the data that already exists, since no event has arrived
            // yet.
            this.UpdateNumbers();
            this.EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
            this.EventService.GetEvent<CurrentRowChangedEvent>().Subscribe(OnCurrentRowChanged);
        }

        private void OnDataTableChanged(DataTable obj)
        {
            this.UpdateNumbers();
        }

        private void OnCurrentRowChanged(int obj)
        {
            this.UpdateNumbers();
        }

        private void UpdateNumbers()
        {
            // With no table or an empty table, the counter shows "1 of 1" instead of "1 of 0".
            if (this.DataService.CurrentDataTable != null && this.DataService.CurrentDataTable.Rows.Count > 0)
            {
                this.CurrentLabelIndex = this.DataService.CurrentRow;
                this.NumberOfLabels = this.DataService.CurrentDataTable.Rows.Count;
            }
            else
            {
                this.CurrentLabelIndex = 0;
                this.NumberOfLabels = 1;
            }
        }
    }
}
