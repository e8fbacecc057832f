/*
 * Edits the value of a QR code's data holder as formatted text. The holder's data string becomes a
 * text object that this view edits. Each FormattedText change is turned back into a data string,
 * written to the holder and reported through FormattedTextChanged. A new text object is built when
 * the view model swaps its DataHolder or when the current holder's data mapping changes.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DYMO.Application.AllPlatforms.Helpers;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class QRMapEditTextView
        : MapEditTextView
    {
        #region Events

        public event EventHandler<ITextObject> FormattedTextChanged;

        #endregion

        #region Field Members

        private BaseQRVM _viewModel;
        private MappableValueDataHolder _currentHolder;

        #endregion

        #region Properties

        /// <summary>
        /// A MaximumNumberOfLines of 0 means the text container sets no line limit.
        /// </summary>
        public uint MaxNumberOfLines
        {
            get { return (uint)TextContainer.MaximumNumberOfLines; }
            set { TextContainer.MaximumNumberOfLines = value; }
        }

        #endregion

        #region Constructor

        public QRMapEditTextView(BaseQRVM vm)
        {
            _viewModel = vm;
            _viewModel.PropertyChanged += ViewModelOnPropertyChanged;
            // DataHolder must be a MappableValueDataHolder here, because its DataMappingChanged
            // event is subscribed straight away.
            _currentHolder = _viewModel.DataHolder as MappableValueDataHolder;
            _currentHolder.DataMappingChanged += OnDataMappingChanged;

            // The holder may be set before this view is built: edit it from the start.
            ListenForBarcodeChanges();
        }

        #endregion

        #region Methods

        private async void OnDataMappingChanged(object sender, EventArgs e)
        {
            //Make sure the data from the holder has refreshed
            await Task.Delay(25);

            ListenForBarcodeChanges();
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataHolder")
            {
                // Reads DataHolder from the view model directly, so the rebuild already uses the
                // new holder before the subscription below moves.
                ListenForBarcodeChanges();

                if (_currentHolder != null)
                {
                    // Moves the mapping subscription so only the current holder can trigger
                    // rebuilds.
                    _currentHolder.DataMappingChanged -= OnDataMappingChanged;
                }

                _currentHolder = _viewModel.DataHolder as MappableValueDataHolder;
                _currentHolder.DataMappingChanged += OnDataMappingChanged;
            }
        }

        private void ListenForBarcodeChanges()
        {
            var holder = _viewModel.DataHolder as MappableValueDataHolder;
            ITextObject textObject = BarcodeToTextHelper.CreateTextObjectFromDataString(holder.Value);

            // The handler captures this holder, so edits write back to whichever holder was
            // current when the object was built.
            textObject.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "FormattedText")
                {
                    TextObject tObj = sender as TextObject;
                    holder.Value = BarcodeToTextHelper.DataStringFromFormattedText(tObj.FormattedText);
                    FormattedTextChanged?.Invoke(this, tObj);
                }
            };

            this.LabelObject = textObject;
            // Raised once here so listeners see the newly built text before any edit.
            FormattedTextChanged?.Invoke(this, textObject);
        }

        #endregion
    }
}
