using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DYMO.CrossPlatform.Common.MVVM
{
    /// <summary>
    /// Base for objects that report their property changes to bindings.
    /// </summary>
    public abstract class BasePropertyNotify : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Raises PropertyChanged; called from a property setter it names that property.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, unless the field already holds an equal
        /// value.
        /// </summary>
        /// <returns>True when the field changed</returns>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
