using System.Collections.Generic;
using DYMO.DCDesktop.Factories;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Wrappers
{
    /// <summary>
    /// When a ConsumableSpecificDefaultLabelObjectFactory<T> is initialized, the proxy (duplicate) objects are all initialized.
    /// To actually change the settings on all the proxy ojbects you need to hook into the PropertyChanged event of the proxied objects.
    /// This class encapsulates proxying transparently and well as passing along value changed events for perfromance.
    /// </summary>
    public class LabelObjectProxyPropertyChanger<T> : BaseLabelObjectProxyPropertyChanger<T> where T : ILabelObject
    {
        /// <summary>
        /// The list of objects that will have the property changed when the proxied object changes.
        /// </summary>
        public List<T> ShadowObjects { get; } = new List<T>();

        /// <summary>
        /// Gets an IWork object for the specific type of object that the proxy changer is processing.
        /// Then calls dowork which will transfer all possible properties from proxy object (being edit) to shadow object(s).
        /// </summary>
        protected override void ProxyObject_ContentChanged(object sender, LabelObjectContentChangedEventArgs e)
        {
            // With no shadow objects there is nothing to copy to, so the worker is never created.
            if (ShadowObjects.Count == 0)
            {
                return;
            }

            // Get the work service for the type of object that is being proxied.
            LabelObjectProxyWorkerFactory.Create<T>((T)e.LabelObject).DoWork(e, ShadowObjects);
            return;
        }
    }
}
