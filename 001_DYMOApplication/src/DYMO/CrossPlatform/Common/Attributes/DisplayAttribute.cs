using System;

namespace DYMO.CrossPlatform.Common.Attributes
{
    /// <summary>
    /// The localized display name of an enum value: the resource Name of the resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayAttribute : Attribute
    {
        public DisplayAttribute(Type resourceType)
        {
            ResourceType = resourceType;
        }

        public Type ResourceType { get; }

        public string Name { get; set; }
    }
}
