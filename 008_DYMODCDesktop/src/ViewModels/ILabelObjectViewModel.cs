/*
 * Covariant view-model contract over a label object type, both disposable and suspendable, that
 * loads from selected objects or resets to its default.
 */
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;

namespace DYMO.DCDesktop.ViewModels
{
    public interface ILabelObjectViewModel<out T> : IDisposable, ISuspendable where T : ILabelObject
    {
        T LabelObject { get; }

        void SetLabelObjectFromService(List<ILabelObject> selected);

        void ResetLabelObjectToDefault();
    }
}
