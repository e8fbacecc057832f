using System;

namespace DYMO.DCDesktop.Models
{
    /// <summary>
    /// A file could not be read as what it should hold: it breaks its schema or is not XML.
    /// </summary>
    public class DYMOSerializationException : Exception
    {
        public DYMOSerializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
