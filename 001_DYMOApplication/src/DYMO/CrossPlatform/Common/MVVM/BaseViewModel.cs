using System;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.CrossPlatform.Common.MVVM
{
    /// <summary>
    /// Base of the view models.
    /// </summary>
    public abstract class BaseViewModel : BasePropertyNotify
    {
        /// <summary>
        /// Raises PropertyChanged once for each name, in the given order.
        /// </summary>
        protected void OnMultiPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Runs the action on the UI thread through the registered thread helper.
        /// </summary>
        protected void RunOnUIThread(Action action)
        {
            ServiceLocator.ServiceLocator.Instance.CreateTypeFromInterface<IThreadHelper>().InvokeOnMainThread(action);
        }
    }
}
