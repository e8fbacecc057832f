using System.Collections.Generic;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// Watches the current label, with each row of its data, for objects that cannot be rendered,
    /// and announces the errors with LabelErrorsChangedEvent.
    /// </summary>
    public interface ILabelErrorService
    {
        /// <summary>The errors of the last scan; empty before the first.</summary>
        IEnumerable<LabelObjectError> LastErrorSet { get; }

        void StartScanning();

        void StopScanning();
    }
}
