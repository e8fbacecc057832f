/*
 * Shows dialogs and message boxes on the Mac desktop by publishing events through the event
 * service, and returns tasks that finish when the dialog closes. General dialogs share one
 * TaskCompletionSource field. ShowDialogWindow stores a source there before publishing
 * ShowDialogWindowEvent, and CloseActiveWindow publishes CloseActiveDialogWindow, completes that
 * source with the dialog result and clears it. Message boxes instead own a local source, completed
 * by the view model's Completed event or by an abort callback. Every path that awaits a dialog
 * first publishes ClosePopupButtonsEvent and waits briefly.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.ViewModels.Dialogs;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Services;

[DYMOServiceExport(typeof(IDesktopUserInteractionService))]
public class DesktopInteractionService : BaseDesktopUserInteractionService, IDesktopUserInteractionService
{
    /// <summary>
    /// Only the most recently shown general dialog is tracked; a later ShowDialogWindow call
    /// replaces it.
    /// </summary>
    private TaskCompletionSource<bool>? _currentActiveWindowSource;
    private IDYMOEventService? _eventService;

    public void CloseActiveWindow(bool dialogResult = false)
    {
        // Go right back out and tell the main window to close the Current Dialog
        EventService.GetEvent<CloseActiveDialogWindow>().Publish(true);
        _currentActiveWindowSource?.SetResult(dialogResult);
        // After SetResult the field is cleared, so a second close finds null and does not complete
        // the same task twice, which SetResult rejects with an exception.
        _currentActiveWindowSource = null;
    }

    public void CloseWindowWithDataContext(BaseViewModel vm, bool dialogResult = false)
    {
        // The view model is not used; whichever dialog is currently active is closed.
        CloseActiveWindow(dialogResult);
    }

    public void ShowManageContactDialog(BaseViewModel viewmodel, string title)
    {
        // The returned task is not awaited and the title is not passed on, so the call returns as
        // soon as the dialog is requested.
        ShowDialogWindow(viewmodel, new DYMOSize(630, 600));
    }

    public async Task<bool> ShowDialogWindow(BaseViewModel viewmodel, DYMOSize? suggestedSize = null)
    {
        var packet = new ShowDialogWindowPacket(viewmodel)
        {
            SuggestedSize = suggestedSize
        };

        if (viewmodel is ICloseableDialog closable)
        {
            // When a closable dialog completes, it closes itself through CloseActiveWindow with
            // the default false result.
            closable.Completed += (o, e) =>
            {
                CloseActiveWindow();
            };
        }

        return await ShowDialogWindow(packet);
    }

    public async Task<bool> ShowDialogWindow(BaseViewModel viewmodel, bool allowTransparency, DYMOSize? suggestedSize = null)
    {
        var packet = new ShowDialogWindowPacket(viewmodel)
        {
            AllowsTransparency = allowTransparency,
            SuggestedSize = suggestedSize
        };

        return await ShowDialogWindow(packet);
    }

    public async Task<bool> ShowDialogWindow(BaseViewModel viewmodel, bool allowTransparency, bool sizeToContent, DYMOSize? suggestedSize = null)
    {
        var packet = new ShowDialogWindowPacket(viewmodel)
        {
            AllowsTransparency = allowTransparency,
            SizeToContent = sizeToContent,
            SuggestedSize = suggestedSize
        };

        return await ShowDialogWindow(packet);
    }

    public async Task<bool> ShowDialogWindow(BaseViewModel viewmodel, DYMOPoint startLocation, DYMOSize? suggestedSize = null)
    {
        var packet = new ShowDialogWindowPacket(viewmodel)
        {
            StartingLocation = startLocation,
            SuggestedSize = suggestedSize
        };

        return await ShowDialogWindow(packet);
    }

    private async Task<bool> ShowDialogWindow(ShowDialogWindowPacket packet)
    {
        await ClosePopups();
        var source = new TaskCompletionSource<bool>();
        // The source is stored before the show event is published, so CloseActiveWindow can
        // complete it from that moment on; the await below ends only when that happens.
        _currentActiveWindowSource = source;

        EventService.GetEvent<ShowDialogWindowEvent>().Publish(packet);
        return await source.Task;
    }

    public async Task<DYMOMessageBoxResult> ShowOKBox(string title, string message, string? okText = null,
        object? content = null, DYMOSize? suggestedSize = null)
    {
        await ClosePopups();

        OKMessageBoxViewModel vm =
            new OKMessageBoxViewModel(title, message, okText, content);
        return await ShowMessageBox(vm, suggestedSize);
    }

    public async Task<DYMOMessageBoxResult> ShowOKCancelBox(string title, string message, string? okText = null, string? cancelText = null,
        object? content = null, DYMOSize? suggestedSize = null)
    {
        await ClosePopups();

        OKCancelMessageBoxViewModel vm = new OKCancelMessageBoxViewModel(title, message, okText, cancelText, content);
        return await ShowMessageBox(vm, suggestedSize);
    }

    public async Task<DYMOMessageBoxResult> ShowYesNoCancelBox(string title, string message, string? yesText = null, string? noText = null, string? cancelText = null, object? content = null)
    {
        await ClosePopups();

        YesNoCancelViewModel vm = new YesNoCancelViewModel(title, message, yesText, noText, cancelText, content);
        return await ShowMessageBox(vm);
    }

    public void ShowWindow(BaseViewModel viewmodel, DYMOSize? suggestedSize = null, string? title = null)
    {
        // Uses the dialog path without waiting on it, and the title is not used.
        ShowDialogWindow(viewmodel, suggestedSize);
    }

    public void ShowNotification(string message, TimeSpan duration)
    {
        EventService.GetEvent<ShowNotificationEvent>().Publish(new NotificationArgs(message, duration));
    }

    /// <summary>
    /// Gets the event service dependency.
    /// </summary>
    /// <value>The service.</value>
    public IDYMOEventService? EventService
    {
        get
        {
            // Resolved from the service locator on first use and cached for later calls.
            _eventService ??= ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
            return _eventService;
        }
    }

    private async Task ClosePopups()
    {
        EventService.GetEvent<ClosePopupButtonsEvent>().Publish(null);
        // Subscribers to the close-popups event get 100 ms before the caller goes on to publish
        // the next dialog.
        await Task.Delay(100);
    }

    private Task<DYMOMessageBoxResult> ShowMessageBox(BaseMessageBoxViewModel vm, DYMOSize? suggestedSize = null)
    {
        // Message boxes use their own source, not _currentActiveWindowSource, so CloseActiveWindow
        // completes no message-box task.
        TaskCompletionSource<DYMOMessageBoxResult> source = new TaskCompletionSource<DYMOMessageBoxResult>();
        vm.Completed += (sender, args) =>
        {
            // Go close the parent window
            EventService.GetEvent<CloseActiveDialogWindow>().Publish(false);
            // vm.Result is read when Completed fires, after the close event has already been
            // published.
            source.SetResult(vm.Result);
        };
        // If the window layer aborts showing the box, OnAbortShowDialog ends the task with Cancel
        // instead.
        EventService.GetEvent<ShowDialogWindowEvent>().Publish(new ShowDialogWindowPacket(vm)
        {
            SuggestedSize = suggestedSize,
            OnAbortShowDialog = () => source.SetResult(DYMOMessageBoxResult.Cancel)
        });

        return source.Task;
    }
}
