using System;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// What the main window needs to show a view model in a modal dialog.
    /// </summary>
    public class ShowDialogWindowPacket
    {
        public ShowDialogWindowPacket(BaseViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        /// <summary>
        /// The view model whose view the dialog shows.
        /// </summary>
        public BaseViewModel ViewModel { get; }

        /// <summary>
        /// The dialog size; null keeps the size of the dialog's own window.
        /// </summary>
        public DYMOSize SuggestedSize { get; set; }

        /// <summary>
        /// Where the dialog opens; null centres it.
        /// </summary>
        public DYMOPoint StartingLocation { get; set; }

        public bool AllowsTransparency { get; set; }

        public bool SizeToContent { get; set; }

        /// <summary>
        /// Called instead of showing when another dialog is already open.
        /// </summary>
        public Action OnAbortShowDialog { get; set; }
    }
}
