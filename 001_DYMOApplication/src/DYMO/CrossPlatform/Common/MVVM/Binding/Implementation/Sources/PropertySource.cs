using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Sources
{
    /// <summary>
    /// One end of a binding: a property path on an object, observed for changes. Every object on
    /// the path that has PropertyChanged is watched, so replacing an object in the middle of the
    /// path is seen too. The owner of the last property, when it has no PropertyChanged (a
    /// control), is watched through the notification the resolver gives for it. A given
    /// notification replaces all of this.
    /// </summary>
    public class PropertySource : IDisposable
    {
        private readonly object _root;
        private readonly string[] _names;
        private readonly Func<object, IPropertyChangedNotification> _notificationResolver;
        private readonly IPropertyChangedNotification _notification;

        private readonly List<(INotifyPropertyChanged Owner, PropertyChangedEventHandler Handler)> _watched =
            new List<(INotifyPropertyChanged Owner, PropertyChangedEventHandler Handler)>();
        private IPropertyChangedNotification _resolved;
        private object _resolvedFor;

        public PropertySource(object root, string path, Func<object, IPropertyChangedNotification> notificationResolver, IPropertyChangedNotification notification)
        {
            _root = root;
            Path = path;
            _names = PropertyPath.Split(path);
            _notificationResolver = notificationResolver;
            _notification = notification;

            if (_notification != null)
                _notification.OnValueChanged += NotificationValueChanged;
            else
                Watch();
        }

        /// <summary>
        /// Raised when the value at the end of the path may have changed.
        /// </summary>
        public event EventHandler Changed;

        public string Path { get; }

        public object Value
        {
            get { return PropertyPath.GetValue(_root, Path); }
            set { PropertyPath.SetValue(_root, Path, value); }
        }

        private void Watch()
        {
            object obj = _root;
            for (int i = 0; i < _names.Length && obj != null; i++)
            {
                string name = _names[i];
                if (obj is INotifyPropertyChanged owner)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        // An empty name means that all properties changed.
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            PathChanged();
                    };
                    owner.PropertyChanged += handler;
                    _watched.Add((owner, handler));
                }
                else if (i == _names.Length - 1)
                {
                    // A control that is its own notification needs no resolver (a binding made
                    // from property expressions has none).
                    _resolved = _notificationResolver != null ? _notificationResolver(obj) : obj as IPropertyChangedNotification;
                    _resolvedFor = obj;
                    if (_resolved != null)
                        _resolved.OnValueChanged += NotificationValueChanged;
                }
                obj = i < _names.Length - 1 ? PropertyPath.GetProperty(obj, name).GetValue(obj) : null;
            }
        }

        private void Unwatch()
        {
            foreach (var (owner, handler) in _watched)
            {
                owner.PropertyChanged -= handler;
            }
            _watched.Clear();

            if (_resolved != null)
            {
                _resolved.OnValueChanged -= NotificationValueChanged;
                // A control that is its own notification stays alive; a wrapper made for it is
                // released.
                if (!ReferenceEquals(_resolved, _resolvedFor))
                    _resolved.Dispose();
                _resolved = null;
                _resolvedFor = null;
            }
        }

        private void PathChanged()
        {
            // The objects along the path may have been replaced, so they are watched afresh.
            Unwatch();
            Watch();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void NotificationValueChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            if (_notification != null)
            {
                _notification.OnValueChanged -= NotificationValueChanged;
                _notification.Dispose();
            }
            Unwatch();
        }

        #endregion
    }
}
