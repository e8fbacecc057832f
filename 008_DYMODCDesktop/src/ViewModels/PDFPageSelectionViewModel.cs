/*
 * Lists the zero-based page indices of a PDF so the user can pick one. The constructor hands the
 * file name to the PDF helper and fills Pages from its page count. Select is enabled only once
 * SelectedPageNumber is zero or more and closes the window with true, while Cancel closes it with
 * false. Dispose asks the helper to delete its temporary files.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// PDF page selection view model
    /// </summary>
    [Storyboard("PdfPageSelection", "PdfPageSelection")]
    public class PDFPageSelectionViewModel : BaseViewModelWithServices, IDisposable
    {
        private IPDFViewHelper _pdfHelper;

        public IPDFViewHelper PDFHelper => _pdfHelper ?? (_pdfHelper = ServiceLocator.Instance.CreateTypeFromInterface<IPDFViewHelper>());

        public IList<int> Pages { get; } = new ObservableCollection<int>();

        /// <summary>
        /// -1 means no page is chosen, which keeps Select disabled.
        /// </summary>
        private int _selectedPageNumber = -1;

        public int SelectedPageNumber
        {
            get => _selectedPageNumber;
            set
            {
                _selectedPageNumber = value;
                // Re-evaluates OnCanSelect so that the Select button's enabled state follows the
                // new page.
                _selectCommand.RaiseCanExecuteChanged();
            }
        }

        private DelegateCommand _cancelCommand;
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));

        private void OnCancel()
        {
            UserInteractionService.CloseActiveWindow(false);
        }

        private DelegateCommand _selectCommand;
        public ICommand SelectCommand => _selectCommand ?? (_selectCommand = new DelegateCommand(OnSelect, OnCanSelect));

        private bool OnCanSelect()
        {
            return SelectedPageNumber >= 0;
        }

        private void OnSelect()
        {
            UserInteractionService.CloseActiveWindow(true);
        }

        public PDFPageSelectionViewModel(string fileName)
        {
            PDFHelper.OriginalFile = fileName;
            // Example: a three-page file yields Pages 0, 1 and 2.
            for (var index = 0; index < PDFHelper.PageCount; index++)
            {
                Pages.Add(index);
            }
        }

        /// <summary>
        /// Clean up the Pdf files.
        /// </summary>
        public void Dispose()
        {
            PDFHelper.DeleteTempFiles();
        }
    }
}
