using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.Controls.AllPlatforms.LabelEditing
{
    /// <summary>
    /// The canvas is to forget the last mouse position, so the next drag starts afresh; the
    /// payload true asks it to keep the position.
    /// </summary>
    public class ResetLastMousePosition : DYMOEvent<bool>
    {
    }
}
