/*
 * Declares the desktop user-interaction service: windows and modal dialogs built around a
 * BaseViewModel, message boxes answered with a DYMOMessageBoxResult, timed notifications, and file
 * open and save pickers. Dialogs, message boxes and pickers return tasks, so callers await the
 * user's answer. Most sizes, titles and button texts are optional and default to null.
 */
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.Interfaces
{
    /* Built once, from IFileInfo.cs: this copy is left out.
    /// <summary>
    /// Lets a caller read a picked file through a stream instead of a path string.
    /// </summary>
    public interface IFileInfo
    {
        string Name { get; }

        Stream OpenRead();
    }
    */

    public enum DYMOMessageBoxResult
    {
        /// <summary>
        /// The underlying values follow declaration order (Yes 0, No 1, Cancel 2, OK 3), so
        /// reordering the members changes them.
        /// </summary>
        Yes,
        No,
        Cancel,
        OK
    }

    public interface IDesktopUserInteractionService : IUserInteractionService, IDYMOService
    {
        void ShowWindow(BaseViewModel viewmodel, DYMOSize suggestedSize = null, string title = null);

        void ShowManageContactDialog(BaseViewModel viewModel, string title);

        /// <summary>
        /// The ShowDialogWindow overloads differ only in their extra options: transparency, sizing
        /// to content, or a start location. Each resolves to a bool.
        /// </summary>
        Task<bool> ShowDialogWindow(BaseViewModel viewmodel, DYMOSize suggestedSize = null);

        Task<bool> ShowDialogWindow(BaseViewModel viewmodel, bool allowTransparency, DYMOSize suggestedSize = null);

        Task<bool> ShowDialogWindow(BaseViewModel viewmodel, bool allowTransparency, bool sizeToContent, DYMOSize suggestedSize = null);

        Task<bool> ShowDialogWindow(BaseViewModel viewModel, DYMOPoint startLocation, DYMOSize suggestedSize = null);

        Task<DYMOMessageBoxResult> ShowOKBox(string title, string message, string okText = null, object content = null, DYMOSize suggestedSize = null);

        Task<DYMOMessageBoxResult> ShowOKCancelBox(string title, string message, string okText = null, string cancelText = null, object content = null, DYMOSize suggestedSize = null);

        Task<DYMOMessageBoxResult> ShowYesNoCancelBox(string title, string message, string yesText = null, string noText = null, string cancelText = null, object content = null);

        void ShowNotification(string message, TimeSpan duration);

        void CloseActiveWindow(bool dialogResult = false);

        /// <summary>
        /// Identifies the window to close by the view model passed in, with an optional dialog
        /// result.
        /// </summary>
        void CloseWindowWithDataContext(BaseViewModel vm, bool dialogResult = false);

        Task<string> BrowseForOpenFile(string defaultExt, IEnumerable<string> fileExtensions, string clarificationText);

        /// <summary>
        /// Takes a filter map from string keys to collections of extensions, in place of one
        /// extension list and clarification text.
        /// </summary>
        Task<string> BrowseForOpenFile(string defaultExt, IDictionary<string, ICollection<string>> complexFileFilter);

        /// <summary>
        /// Returns an IFileInfo rather than a path string. Unlike the path-returning overload, the
        /// clarification text is optional here.
        /// </summary>
        Task<IFileInfo> BrowseForOpenFileInfo(string defaultExt, IEnumerable<string> fileExtensions, string clarificationText = null);

        Task<string> BrowseForSaveFile(string defaultExt, IEnumerable<string> fileExtension, string clarification);
    }
}
