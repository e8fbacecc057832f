using System;

namespace DYMO.CrossPlatform.Common.ServiceLocator
{
    /// <summary>
    /// Marks a service: a class of which the application holds one shared instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class DYMOServiceExportAttribute : DYMOExportAttribute
    {
        public DYMOServiceExportAttribute(Type contractType)
            : base(contractType, true)
        {
        }
    }
}
