using System;

namespace DYMO.CrossPlatform.Common.ServiceLocator
{
    /// <summary>
    /// Marks a label object class with the icon that stands for it in lists of objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DYMOLabelObjectExportAttribute : Attribute
    {
        public DYMOLabelObjectExportAttribute(string iconName)
        {
            IconName = iconName;
        }

        /// <summary>
        /// The image name of the object's icon.
        /// </summary>
        public string IconName { get; }
    }
}
