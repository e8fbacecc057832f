/*
 * Backs a dialog that previews the clipboard as an image and lets the user add it or cancel. The
 * constructor subscribes to clipboard changes and runs the handler once, so the preview and the
 * Add button state are set before any change arrives. Dispose drops that subscription through the
 * stored ticket. Add and Cancel both just close the active window, passing true or false as its
 * result.
 */
using DYMO.Application.AllPlatforms.Events;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Interfaces;
using System;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    public class ClipboardImageViewModel : BaseViewModelWithServices, IDisposable
    {
        #region Private Members

        private object _eventTicket;

        private bool _doesClipBoardContainImage;
        private string? _base64ClipboardImage;
        private DelegateCommand? _cancelCommand;
        private DelegateCommand? _addCommand;

        #endregion
        #region Properties

        public string ImageFileName { get; set; }

        #endregion
        #region Observables

        public bool DoesClipboardContainImage
        {
            get { return _doesClipBoardContainImage; }
            private set
            {
                _doesClipBoardContainImage = value;
                OnPropertyChanged(nameof(DoesClipboardContainImage));
            }
        }

        public string? Base64ClipboardImage
        {
            get { return _base64ClipboardImage; }
            private set
            {
                _base64ClipboardImage = value;
                OnPropertyChanged(nameof(Base64ClipboardImage));
            }
        }

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));

        private void OnCancel()
        {
            UserInteractionService.CloseActiveWindow(false);
        }

        public ICommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(OnAdd, CanAdd));

        private void OnAdd()
        {
            UserInteractionService.CloseActiveWindow(true);
        }

        private bool CanAdd()
        {
            return DoesClipboardContainImage;
        }

        #endregion
        #region Constructors

        public ClipboardImageViewModel(string fileFullPath) : base()
        {
            ImageFileName = fileFullPath;
            _eventTicket = EventService.GetEvent<ClipboardChangedEvent>().Subscribe(OnClipboardChanged);

            // Called directly with null to fill the initial state; the handler ignores its
            // argument.
            OnClipboardChanged(null);
        }

        #endregion
        #region General Methods

        private void OnClipboardChanged(object? obj)
        {
            // Set first because the next line decides from it whether to read the image.
            DoesClipboardContainImage = ClipboardService.GetClipboardContentType() == EClipboardContentType.Image;
            Base64ClipboardImage = DoesClipboardContainImage ? ClipboardService.GetClipboardContentAsBase64Image(ImageFileName) : null;
            // The command is created lazily on the first AddCommand read; when it does not exist
            // yet there is nothing to refresh, and it will query CanAdd once created.
            _addCommand?.RaiseCanExecuteChanged();
        }

        public void Dispose()
        {
            EventService.GetEvent<ClipboardChangedEvent>().Unsubscribe(_eventTicket);
        }

        #endregion
    }
}
