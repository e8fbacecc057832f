/*
 * Tracks which objects of the current label are selected and lists the kinds of object the
 * designer can add. The constructor wires two paths. First, select and unselect events carry sets
 * of object names, which are resolved against the current label's objects and added to or removed
 * from CurrentLabelObjects. Second, every change that collection reports is republished as
 * CurrentLabelObjectsChangedEvent, carrying the collection itself. The selection holds object
 * instances, not names, and LabelService clears it whenever the current label is replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The selected objects of the current label. SelectLabelObjectsEvent and
    /// UnSelectLabelObjectsEvent add objects to it and remove them by name.
    /// </summary>
    [DYMOServiceExport(typeof(ILabelObjectService))]
    public class LabelObjectService : ILabelObjectService
    {
        #region nested types

        /// <summary>
        /// Fixed description of one addable object kind; every value is set once in the
        /// constructor.
        /// </summary>
        private class LabelObjectCapabilities : ILabelObjectCapabilities
        {
            public LabelObjectCapabilities(Type labelObjectType, string displayName, int orderIndex)
            {
                LabelObjectType = labelObjectType;
                DisplayName = displayName;
                // Drops the first character of the type name, so typeof(ITextObject) gives the
                // icon name TextObject.
                IconName = labelObjectType.Name.Substring(1);
                OrderIndex = orderIndex;
            }

            public Type LabelObjectType { get; }

            public string DisplayName { get; }

            public string IconName { get; }

            public int OrderIndex { get; }
        }

        #endregion

        #region fields

        /// <summary>The objects the designer adds, each with its editor (the Mac designer has none for circular text).</summary>
        private static readonly ILabelObjectCapabilities[] Capabilities =
        {
            new LabelObjectCapabilities(typeof(ITextObject), "Text", 0),
            new LabelObjectCapabilities(typeof(IAddressObject), "Address", 1),
            new LabelObjectCapabilities(typeof(IImageObject), "Image", 2),
            new LabelObjectCapabilities(typeof(IShapeObject), "Shape", 3),
            new LabelObjectCapabilities(typeof(ILineObject), "Line", 4),
            new LabelObjectCapabilities(typeof(IBarcodeObject), "Barcode", 5),
            new LabelObjectCapabilities(typeof(IQRCodeObject), "QR Code", 6),
            new LabelObjectCapabilities(typeof(IDateTimeObject), "Date and Time", 7),
            new LabelObjectCapabilities(typeof(ICounterObject), "Counter", 8),
        };

        #endregion

        #region constructors

        public LabelObjectService()
        {
            // Subscribed before the event handlers below are registered, so every later add,
            // remove or clear, including those the handlers make, is published.
            CurrentLabelObjects.CollectionChanged += OnCurrentLabelObjectsChanged;
            var eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
            eventService.GetEvent<SelectLabelObjectsEvent>().Subscribe(OnSelectLabelObjects, ServiceImplementations.EventService.EDYMOEventType.ApplicationScope);
            eventService.GetEvent<UnSelectLabelObjectsEvent>().Subscribe(OnUnSelectLabelObjects, ServiceImplementations.EventService.EDYMOEventType.ApplicationScope);
        }

        #endregion

        #region properties

        public EnumerableCollection<ILabelObject> CurrentLabelObjects { get; } = new EnumerableCollection<ILabelObject>();

        public IEnumerable<ILabelObjectCapabilities> PotentialLabelObjects => Capabilities;

        #endregion

        #region methods

        private void OnCurrentLabelObjectsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value
                .GetEvent<CurrentLabelObjectsChangedEvent>().Publish(CurrentLabelObjects);
        }

        private void OnSelectLabelObjects(ISet<string> names)
        {
            ILabel<ILayoutManager> label = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value.CurrentLabel;
            // With no current label the names select nothing.
            if (label == null)
                return;
            // Names not found on the label are ignored, and objects already selected are skipped,
            // so a repeated name never adds an object twice. The ToList snapshot is taken before
            // the first add changes CurrentLabelObjects, which the filter reads.
            foreach (ILabelObject labelObject in label.LayoutManager.LabelObjects.Where(o => names.Contains(o.Name) && !CurrentLabelObjects.Contains(o)).ToList())
                CurrentLabelObjects.Add(labelObject);
        }

        private void OnUnSelectLabelObjects(ISet<string> names)
        {
            // Copied to a list first so the loop can remove from the same collection it is
            // filtering; names that are not selected are ignored.
            foreach (ILabelObject labelObject in CurrentLabelObjects.Where(o => names.Contains(o.Name)).ToList())
                CurrentLabelObjects.Remove(labelObject);
        }

        #endregion
    }
}
