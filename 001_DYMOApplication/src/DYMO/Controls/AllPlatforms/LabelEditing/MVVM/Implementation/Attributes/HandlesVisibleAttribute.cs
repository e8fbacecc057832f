using System;
using System.Linq;
using System.Reflection;

namespace DYMO.Controls.AllPlatforms.LabelEditing.MVVM.Implementation.Attributes
{
    /// <summary>
    /// Marks the frame states in which a frame shows its resize handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HandlesVisibleAttribute : Attribute
    {
        /// <summary>
        /// True when a name of the enum value carries the attribute (a value may have several
        /// names).
        /// </summary>
        public static bool IsOn(Enum value)
        {
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Any(f => value.Equals(f.GetValue(null)) && f.IsDefined(typeof(HandlesVisibleAttribute), false));
        }
    }
}
