/*
 * Base for types that watch one label object's ContentChanged event and handle it in
 * ProxyObject_ContentChanged; assigning ProxyObject moves the subscription from the old object to
 * the new one.
 */
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using System;

namespace DYMO.DCDesktop.Wrappers
{
    public abstract class BaseLabelObjectProxyPropertyChanger<T> : IDisposable where T : ILabelObject
    {
        T _proxyObject;
        public T ProxyObject
        {
            get
            {
                return _proxyObject;
            }

            set
            {
                UnSubscibeToEvents();
                _proxyObject = value;
                SubscribeToEvents();
            }
        }
        abstract protected void ProxyObject_ContentChanged(object sender, LabelObjectContentChangedEventArgs e);

        /// <summary>
        /// Does nothing when ProxyObject is null; calling it twice without unsubscribing attaches
        /// the handler twice.
        /// </summary>
        public void SubscribeToEvents()
        {
            if (ProxyObject != null)
            {
                ProxyObject.ContentChanged += this.ProxyObject_ContentChanged;
            }
        }

        public void UnSubscibeToEvents()
        {
            if (ProxyObject != null)
            {
                ProxyObject.ContentChanged -= this.ProxyObject_ContentChanged;
            }
        }

        /// <summary>
        /// Detaches from the current object so it no longer calls this instance.
        /// </summary>
        virtual public void Dispose()
        {
            UnSubscibeToEvents();
        }

    }
}
