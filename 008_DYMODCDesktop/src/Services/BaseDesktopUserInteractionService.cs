/*
 * Builds file-dialog filter strings from lists of extensions and passes them, together with a
 * default extension, to Helper's open and save file dialogs. CreateFilter is the shared step: it
 * turns one extension list plus an optional label into a "label|*.a;*.b" string. The dictionary
 * overload calls it once per entry and joins the pieces with the separator character, so one
 * dialog can offer several filter choices.
 */
using System;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.Exceptions;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.ViewModel;
using DYMO.CrossPlatform.Common.Views;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Interfaces.Enums;
using DYMO.DCDesktop.ViewModels.Dialogs;

namespace DYMO.DCDesktop.Services
{
    public abstract class BaseDesktopUserInteractionService : UserInteractionService
    {
        #region Public Utility Functions
        public async Task<IFileInfo> BrowseForOpenFileInfo(string defaultExt, IEnumerable<string> fileExtensions, string clarificationText = null)
        {
            // The path the open dialog returns is wrapped in a CommonFileInfo without any check of
            // its own.
            return new CommonFileInfo(await BrowseForOpenFile(defaultExt, fileExtensions, clarificationText));
        }

        public async Task<string> BrowseForOpenFile(string defaultExt, IEnumerable<string> fileExtensions, string clarificationText)
        {
            string filterString = CreateFilter(fileExtensions, clarificationText);
            return await Helper.BrowseForOpenFile(defaultExt, filterString);
        }

        private static string CreateFilter(IEnumerable<string> fileExtensions, string clarificationText)
        {
            // Duplicates are removed before joining, so ["png", "jpg", "png"] gives "*.png;*.jpg".
            // An empty sequence gives just "*.".
            string extensionsPart = "*." + string.Join(";*.", fileExtensions.Distinct());
            // With no label, only the pattern list is returned. With a label, "Images" and the
            // example above give "Images|*.png;*.jpg".
            if (clarificationText != null)
                extensionsPart = clarificationText + '|' + extensionsPart;
            return extensionsPart;
        }

        #endregion
        private const char SEPARATOR_CHAR = '|';

        public Task<string> BrowseForOpenFile(string defaultExt,
            IDictionary<string, ICollection<string>> complexFileFilter)
        {
            // Each key is a filter label and each value is its extension list. The results are
            // joined by '|' in the dictionary's enumeration order, e.g. "Images|*.png|Text|*.txt".
            return Helper.BrowseForOpenFile(defaultExt,
                string.Join(SEPARATOR_CHAR, complexFileFilter.Select(pair => CreateFilter(pair.Value, pair.Key))));
        }


        public Task<string> BrowseForSaveFile(string defaultExt, IEnumerable<string> fileExtension, string clarification)
        {
            return Helper.BrowseForSaveFile(defaultExt, CreateFilter(fileExtension, clarification));
        }
    }
}
