/*
 * Abstract base for choosing label paper. Subclasses decide where the current label is stored,
 * which labels are listed and how the printer's loaded label is read. This class raises the
 * label-list, current-label and printer change events. The consumable, printer and preference
 * services are fetched from the service locator on every property access and are not cached.
 * Commit and Dispose do nothing by default, so subclasses override them only when they have state
 * to apply or release.
 */
using System;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.Models
{
    public abstract class PaperRegionBaseModel: IDisposable
    {
        protected IConsumableService ConsumableService
        {
            get { return ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value; }
        }

        protected IPrinterService PrinterService
        {
            get { return ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value; }
        }

        protected IPreferenceService PreferenceService
        {
            get { return ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value; }
        }

        public abstract ILabelInfo<IPaperInfo> CurrentLabelInfo { get; set; }
        public abstract EnumerableCollection<ILabelInfo<IPaperInfo>> LabelInfos { get; }
        public abstract ILabelInfo<IPaperInfo> LabelInPrinter { get; }

        public abstract IPrinterCommunication PrinterCommunication { get; }
        
        public event EventHandler LabelInfosChanged;
        protected void OnLabelInfosChanged()
        {
            if (LabelInfosChanged != null)
            {
                // With no subscribers the event is null and nothing is raised.
                LabelInfosChanged(this, new EventArgs());
            }
        }

        public event EventHandler<ILabelInfo<IPaperInfo>> CurrentLabelInfoChanged;
        protected void OnCurrentLabelInfoChanged()
        {
            if (CurrentLabelInfoChanged != null)
            {
                // Handlers receive CurrentLabelInfo as it reads when the event is raised, so a
                // subclass must store the new label before calling this.
                CurrentLabelInfoChanged(this, CurrentLabelInfo);
            }
        }

        public event EventHandler PrinterChanged;
        protected void OnPrinterChanged()
        {
            if (PrinterChanged != null)
            {
                PrinterChanged(this, new EventArgs());
            }
        }

        public virtual void Commit()
        {
        }

        public virtual void Dispose()
        {                 
        }
    }
}
