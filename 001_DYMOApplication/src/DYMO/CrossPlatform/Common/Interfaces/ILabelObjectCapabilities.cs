using System;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// A kind of object that can be added to a label.
    /// </summary>
    public interface ILabelObjectCapabilities
    {
        /// <summary>
        /// The interface of the objects of that kind (e.g. ITextObject).
        /// </summary>
        Type LabelObjectType { get; }

        string DisplayName { get; }

        string IconName { get; }

        /// <summary>
        /// The position in menus, ascending.
        /// </summary>
        int OrderIndex { get; }
    }
}
