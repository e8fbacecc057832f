using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The user tried to delete the fixed part of a prefix/postfix text object (its made value);
    /// the edit was refused.
    /// </summary>
    public class IllegalContentDelete : DYMOEvent<ITextObject>
    {
    }
}
