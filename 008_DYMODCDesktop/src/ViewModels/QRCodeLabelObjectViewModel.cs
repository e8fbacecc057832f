/*
 * Binds a QR code label object to the properties panel and to a data-entry dialog, and lets it be
 * mapped to a column of the current data table. Panel setters wrap each single change in its own
 * undo transaction. The dialog interface instead opens one shared transaction on the first edit
 * and keeps it open until ApplyChanges commits it or CancelChanges rolls it back. The column list
 * is refreshed whenever DataTableChangedEvent fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DataColumn = DYMO.LabelAPI.DataColumn;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Services;

namespace DYMO.DCDesktop.ViewModels
{
    public partial class QRCodeLabelObjectViewModel : BaseLabelObjectViewModel<IQRCodeObject>, IMappableObject, IQrCodeDataDialogViewModel
    {
        #region Field and Properties

        private string _mappedColumn;

        private readonly EnumerableCollection<EBarcodeSize> _barcodeSizes = new EnumerableCollection<EBarcodeSize>
        {
            EBarcodeSize.Small,
            EBarcodeSize.Medium,
            EBarcodeSize.Large,
            EBarcodeSize.Auto,
            EBarcodeSize.Custom
        };

        public IEnumerable<string> ColumnNames
        {
            // Null, not empty, when no data table is loaded.
            get { return DataService.CurrentDataTable?.Columns.Select(p => p.ColumnName); }
        }

        public string MappedColumn
        {
            get
            {
                return _mappedColumn;
            }
            set
            {
                // The stored value is updated and announced before UpdateMapping runs, so the
                // mapping sees the new column name.
                _mappedColumn = value;
                OnPropertyChanged("MappedColumn");

                UpdateMapping();
            }
        }

        #endregion

        #region Constructor

        public QRCodeLabelObjectViewModel(IQRCodeObject labelObject)
        {
            QrCodeTypes = GetQrCodeTypes();
            LabelObject = labelObject;

            // Subscribing once here keeps ColumnNames in step with any later data table change.
            EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataTableChanged);
        }

        #endregion

        private void OnDataTableChanged(DataTable dt)
        {
            OnPropertyChanged("ColumnNames");
        }

        #region Specific Properties

        public EnumerableCollection<EBarcodeSize> BarcodeSizes
        {
            get { return _barcodeSizes; }
        }

        public IEnumerable<EQRCodeType> QrCodeTypes { get; }
        private static IEnumerable<EQRCodeType> GetQrCodeTypes()
        {
            // Every QR data type except Wifi, in enum order. The list is built once, in the
            // constructor, and then reused.
            return (from p in Enum.GetValues<EQRCodeType>() where p != EQRCodeType.Wifi orderby p select p).ToList();
        }

        public EQRCodeType QrCodeType
        {
            get
            {
                return LabelObject.QRDataType;
            }
            set
            {
                if (LabelObject.QRDataType == value)
                    return;

                using (UndoService.CreateTransaction())
                    LabelObject.QRDataType = value;

                OnPropertyChanged("QrCodeType");
            }
        }

        public EBarcodeSize BarcodeSize
        {
            get
            {
                return LabelObject.BarcodeSize;
            }
            set
            {
                if (LabelObject.BarcodeSize == value)
                    return;

                using (UndoService.CreateTransaction())
                    LabelObject.BarcodeSize = value;

                OnPropertyChanged("BarcodeSize");
            }
        }

        #endregion

        #region IQrCodeDataDialogViewModel

        /// <summary>
        /// Unlike the panel property, this setter joins the dialog's pending transaction instead of
        /// closing one per change. Several dialog edits can then be undone as one step or cancelled
        /// together.
        /// </summary>
        EQRCodeType IQrCodeDataDialogViewModel.QrCodeType
        {
            get
            {
                return LabelObject.QRDataType;
            }
            set
            {
                if (LabelObject.QRDataType == value)
                    return;

                // The transaction is opened only if none is pending, so repeated edits within one
                // dialog session share it.
                _transaction ??= UndoService.CreateTransaction();
                LabelObject.QRDataType = value;
                OnPropertyChanged("QrCodeType");
            }
        }

        void IQrCodeDataDialogViewModel.PrepareForChange()
        {
            _transaction ??= UndoService.CreateTransaction();
        }

        void IQrCodeDataDialogViewModel.ApplyChanges()
        {
            // Both commit and rollback clear the field, so the next dialog session starts a new
            // transaction. Calling either with nothing pending does nothing.
            _transaction?.Commit();
            _transaction = null;
        }

        void IQrCodeDataDialogViewModel.CancelChanges()
        {
            _transaction?.Rollback();
            _transaction = null;
        }

        string IQrCodeDataDialogViewModel.QrCodeError
        {
            get
            {
                // Reports the localized invalid-data text while the current QR content fails
                // validation. An empty string means no error.
                if (!LabelObject.DataHolder.IsValid)
                    return EditPropertiesLoc.InvalidData;

                return string.Empty;
            }
        }

        private ITransaction _transaction;
        #endregion
    }
}
