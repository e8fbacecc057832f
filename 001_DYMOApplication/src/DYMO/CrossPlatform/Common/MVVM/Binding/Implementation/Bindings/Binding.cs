using System;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Interactions;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Sources;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings
{
    /// <summary>
    /// Copies a source property to a destination property of type T, through a converter when
    /// one is given, and keeps it updated when the source changes. Unless one-way, changes of the
    /// destination go back to the source through the converter's reverse function. Built fluently:
    /// Binding&lt;T&gt;.Create().FromSource(...).ToDestination(...)...Bind(); Dispose ends it.
    /// </summary>
    public class Binding<T> : IDisposable
    {
        private IValueConverter<T> _converter;
        private bool _oneWay;
        private bool _onMainThread;
        private bool _quiet;
        private bool _ignoreComparison;
        private Action<T> _destinationChangeTrigger;
        private (object Target, string Name) _sourceEvent;
        private (object Target, string Name) _destinationEvent;

        private PropertySource _source;
        private PropertySource _destination;
        private bool _settingSource;
        private bool _settingDestination;

        public static Binding<T> Create()
        {
            return new Binding<T>();
        }

        #region Properties

        public object Source { get; set; }

        public string SourcePropName { get; set; }

        public object Destination { get; set; }

        public string DestinationPropName { get; set; }

        /// <summary>
        /// Gives the change notification of an object that has no PropertyChanged event (a
        /// control), or null when there is none.
        /// </summary>
        public Func<object, IPropertyChangedNotification> NotificationResolver { get; set; }

        #endregion

        #region Fluent configuration

        public Binding<T> FromSource(object obj)
        {
            Source = obj;
            return this;
        }

        public Binding<T> ToDestination(object obj)
        {
            Destination = obj;
            return this;
        }

        /// <summary>
        /// Names the property of the object set last: the destination once one is set, else the
        /// source.
        /// </summary>
        public Binding<T> For(string propName)
        {
            if (Destination != null)
                DestinationPropName = propName;
            else
                SourcePropName = propName;
            return this;
        }

        public Binding<T> WithConverter(IValueConverter<T> converter)
        {
            _converter = converter;
            return this;
        }

        /// <summary>
        /// Only the source updates the destination.
        /// </summary>
        public Binding<T> OneWay()
        {
            _oneWay = true;
            return this;
        }

        /// <summary>
        /// Changes go both ways; this is the default.
        /// </summary>
        public Binding<T> TwoWay()
        {
            _oneWay = false;
            return this;
        }

        /// <summary>
        /// The destination is updated on the main thread.
        /// </summary>
        public Binding<T> OnMainThread()
        {
            _onMainThread = true;
            return this;
        }

        /// <summary>
        /// A change notification that a side raises while the binding writes to it is not carried
        /// back, so a value the binding pushes does not count as an edit.
        /// </summary>
        public Binding<T> Quiet()
        {
            _quiet = true;
            return this;
        }

        /// <summary>
        /// The destination is set even when it already holds an equal value.
        /// </summary>
        public Binding<T> IgnoreComparison()
        {
            _ignoreComparison = true;
            return this;
        }

        /// <summary>
        /// The source changes are taken from this event instead of from PropertyChanged.
        /// </summary>
        public Binding<T> OnSourceEvent(object obj, string eventName)
        {
            _sourceEvent = (obj, eventName);
            return this;
        }

        /// <summary>
        /// The destination changes are taken from this event.
        /// </summary>
        public Binding<T> OnDestinationEvent(object obj, string eventName)
        {
            _destinationEvent = (obj, eventName);
            return this;
        }

        /// <summary>
        /// Called with the destination value each time the destination changes, whether the
        /// binding set it or it changed on its own.
        /// </summary>
        public Binding<T> WithDestinationChangeTrigger(Action<T> trigger)
        {
            _destinationChangeTrigger = trigger;
            return this;
        }

        #endregion

        /// <summary>
        /// Starts the binding: the destination gets the source value now and on every change.
        /// </summary>
        public Binding<T> Bind()
        {
            BindSource(SourceChanged);
            _destination = CreateSide(Destination, DestinationPropName, _destinationEvent);
            _destination.Changed += DestinationChanged;
            UpdateDestination();
            return this;
        }

        /// <summary>
        /// Watches only the source, for a binding that feeds a MultiBinding.
        /// </summary>
        internal void BindSource(EventHandler changed)
        {
            _source = CreateSide(Source, SourcePropName, _sourceEvent);
            _source.Changed += changed;
        }

        /// <summary>
        /// The source value converted to T.
        /// </summary>
        internal T SourceValue
        {
            get
            {
                object value = _source.Value;
                return _converter != null ? _converter.PropertyGetConverter(value) : (T)PropertyPath.ChangeType(value, typeof(T));
            }
        }

        private PropertySource CreateSide(object obj, string path, (object Target, string Name) changeEvent)
        {
            IPropertyChangedNotification notification = changeEvent.Target != null ? new EventNotification(changeEvent.Target, changeEvent.Name) : null;
            return new PropertySource(obj, path, NotificationResolver, notification);
        }

        private void SourceChanged(object sender, EventArgs e)
        {
            if (_quiet && _settingSource)
                return;

            if (_onMainThread)
                ServiceLocator.ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(UpdateDestination);
            else
                UpdateDestination();
        }

        private void UpdateDestination()
        {
            // The binding may have been disposed before a queued update runs. Without a source
            // object (one not handed in yet) there is no value, and the destination is left as it is.
            if (_destination == null || Source == null)
                return;

            T value = SourceValue;
            if (!_ignoreComparison && Equals(_destination.Value, value))
                return;

            _settingDestination = true;
            try
            {
                _destination.Value = value;
            }
            finally
            {
                _settingDestination = false;
            }
            _destinationChangeTrigger?.Invoke(value);
        }

        private void DestinationChanged(object sender, EventArgs e)
        {
            if (_quiet && _settingDestination)
                return;

            T value = (T)PropertyPath.ChangeType(_destination.Value, typeof(T));
            if (!_oneWay)
            {
                object sourceValue = _converter != null ? _converter.PropertySetConverter(value) : value;
                if (!Equals(_source.Value, sourceValue))
                {
                    _settingSource = true;
                    try
                    {
                        _source.Value = sourceValue;
                    }
                    finally
                    {
                        _settingSource = false;
                    }
                }
            }
            // The binding's own write already called the trigger.
            if (!_settingDestination)
                _destinationChangeTrigger?.Invoke(value);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            _source?.Dispose();
            _source = null;
            _destination?.Dispose();
            _destination = null;
        }

        #endregion
    }
}
