using System;
using System.Reflection;

namespace DYMO.CrossPlatform.Common.Helpers
{
    public interface IAssemblyHelper
    {
        /// <summary>
        /// The assembly that holds the type, whose resources (schemas ...) are read from it.
        /// </summary>
        Assembly AssemblyForType(Type type);
    }
}
