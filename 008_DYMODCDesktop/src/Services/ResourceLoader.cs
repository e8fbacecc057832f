using System.IO;
using System.Reflection;

namespace DYMO.DCDesktop.Services
{
    /// <summary>
    /// Reads resources embedded in an assembly.
    /// </summary>
    public static class ResourceLoader
    {
        /// <summary>
        /// The stream of the resource with the full manifest name, or null when the assembly has no
        /// such resource.
        /// </summary>
        public static Stream GetEmbeddedResourceStream(Assembly assembly, string resourceName)
        {
            return assembly.GetManifestResourceStream(resourceName);
        }
    }
}
