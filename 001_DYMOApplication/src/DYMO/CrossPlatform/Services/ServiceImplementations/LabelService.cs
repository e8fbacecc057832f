using System;
using System.Linq;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.UndoService;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Holds the current label. Replacing it, or a change of the label or of its objects,
    /// publishes CurrentLabelChangedEvent.
    /// </summary>
    [DYMOServiceExport(typeof(ILabelService))]
    public class LabelService : ILabelService
    {
        #region fields

        private ILabel<ILayoutManager> _currentLabel;
        private bool _lockedLayout;

        #endregion

        #region constructors

        public LabelService()
        {
            // The undo state is the label's XML, so equal labels read as no change.
            CommandForUndoService = new UndoCommand(
                () => _currentLabel == null ? null : LabelFactory.ToXml(_currentLabel),
                state => CurrentLabel = state == null ? null : LabelFactory.FromXml((string)state));
        }

        #endregion

        #region properties

        private IDYMOEventService EventService => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

        public UndoCommand CommandForUndoService { get; }

        /// <summary>
        /// Setting another label clears the selection of objects.
        /// </summary>
        public ILabel<ILayoutManager> CurrentLabel
        {
            get => _currentLabel;
            set
            {
                if (ReferenceEquals(_currentLabel, value))
                    return;
                if (_currentLabel != null)
                {
                    _currentLabel.LabelChanged -= OnLabelChanged;
                    _currentLabel.LayoutManager.LabelObjectsChanged -= OnLabelChanged;
                }
                _currentLabel = value;
                if (_currentLabel != null)
                {
                    _currentLabel.LabelChanged += OnLabelChanged;
                    _currentLabel.LayoutManager.LabelObjectsChanged += OnLabelChanged;
                }
                ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.CurrentLabelObjects.Clear();
                EventService.GetEvent<CurrentLabelChangedEvent>().Publish(_currentLabel);
            }
        }

        public bool LockedLayout
        {
            get => _lockedLayout;
            set
            {
                if (_lockedLayout == value)
                    return;
                _lockedLayout = value;
                EventService.GetEvent<CurrentLabelLockedLayoutChanged>().Publish(value);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// An object without a name, or with the name of another object, is named after its kind
        /// and a number (TextObject1, TextObject2...).
        /// </summary>
        /// <exception cref="InvalidOperationException">There is no current label or its layout
        /// is locked.</exception>
        public void AddLabelObject(ILabelObject labelObject)
        {
            if (_currentLabel == null || _lockedLayout)
                throw new InvalidOperationException("Objects can be added only to a current label whose layout is not locked.");

            var names = _currentLabel.LayoutManager.LabelObjects.Select(o => o.Name).ToList();
            if (string.IsNullOrEmpty(labelObject.Name) || names.Contains(labelObject.Name))
            {
                string kind = labelObject.GetType().Name;
                int number = 1;
                while (names.Contains(kind + number))
                    number++;
                labelObject.Name = kind + number;
            }

            _currentLabel.LayoutManager.AddLabelObject(labelObject);
            var selection = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.CurrentLabelObjects;
            selection.Clear();
            selection.Add(labelObject);
        }

        private void OnLabelChanged(object sender, EventArgs e)
        {
            EventService.GetEvent<CurrentLabelChangedEvent>().Publish(_currentLabel);
        }

        #endregion
    }
}
