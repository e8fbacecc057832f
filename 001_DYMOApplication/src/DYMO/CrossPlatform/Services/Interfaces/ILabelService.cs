using DYMO.CrossPlatform.Services.ServiceImplementations.UndoService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Holds the label being designed. Every change is announced with CurrentLabelChangedEvent.
    /// </summary>
    public interface ILabelService
    {
        ILabel<ILayoutManager> CurrentLabel { get; set; }

        /// <summary>
        /// While true, objects of the current label can be neither added, moved nor resized.
        /// </summary>
        bool LockedLayout { get; set; }

        /// <summary>
        /// Adds the object to the current label under a name no other object has, and selects it.
        /// </summary>
        void AddLabelObject(ILabelObject labelObject);

        /// <summary>
        /// Reads and restores the current label for the undo service.
        /// </summary>
        UndoCommand CommandForUndoService { get; }
    }
}
