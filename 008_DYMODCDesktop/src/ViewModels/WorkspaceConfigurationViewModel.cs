/*
 * Holds the printer and paper region view models for the workspace configuration area, creating
 * each one on first access. When the application-wide consumable-changed event fires, the paper
 * region is disposed and dropped, so the next read builds one for the new consumable. Dispose
 * unsubscribes from that event and disposes both regions.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Models;
using System;

namespace DYMO.DCDesktop.ViewModels
{
#nullable enable
    public class WorkspaceConfigurationViewModel : BaseViewModelWithServices, IDisposable
    {
        #region Fields

        /// <summary>
        /// Ticket from Subscribe, needed to unsubscribe and cleared afterwards.
        /// </summary>
        private object? _consumableChangedTicket;

        private PrinterRegionViewModel? _printerRegionVM;

        private PaperRegionViewModel? _paperRegionVM;

        #endregion // Fields

        #region Properties

        public PrinterRegionViewModel PrinterRegionVM => _printerRegionVM ??= new PrinterRegionViewModel(new PrinterRegionCompatibleModel());

        /// <summary>
        /// A fresh compatible model is built on every recreation; the true flag is passed through
        /// to the constructor.
        /// </summary>
        public PaperRegionViewModel PaperRegionVM => _paperRegionVM ??= new PaperRegionViewModel(new PaperRegionCompatibleModel(), true);

        #endregion // Properties

        #region Constructor

        public WorkspaceConfigurationViewModel()
        {
            _consumableChangedTicket = EventService.GetEvent<ConsumableChangedEvent>().Subscribe((_) =>
            {
                // we need to update our PaperRegionView so that it will show the correct consumable with its paper selection list
                _paperRegionVM?.Dispose();
                // Clearing the field before notifying makes the binding's re-read go through the
                // lazy getter, which creates the replacement.
                _paperRegionVM = null;
                OnPropertyChanged(nameof(PaperRegionVM));
            });
        }

        #endregion // Constructor

        #region IDisposable

        public void Dispose()
        {
            if (_consumableChangedTicket != null)
            {
                EventService.GetEvent<ConsumableChangedEvent>().Unsubscribe(_consumableChangedTicket);
                _consumableChangedTicket = null;
            }

            PrinterRegionVM?.Dispose();
            PaperRegionVM?.Dispose();
        }

        #endregion // IDisposable
    }
#nullable restore
}
