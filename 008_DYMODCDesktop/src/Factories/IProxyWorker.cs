/*
 * Contract for a worker that handles a label content change against a list of T shadow objects.
 */
using System.Collections.Generic;
using DYMO.LabelAPI;


namespace DYMO.DCDesktop.Factories
{
    public interface IProxyWorker<T>
    {
        void DoWork(LabelObjectContentChangedEventArgs e, List<T> shadowObjects);

        T Source { get; set; }
    }
}
