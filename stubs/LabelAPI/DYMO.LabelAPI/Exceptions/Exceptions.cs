// Stand-in for the label engine's exceptions (see stubs/README.md).
using System;

namespace DYMO.LabelAPI
{
    /// <summary>Data for mapping could not be read.</summary>
    public class DataException : Exception
    {
        public enum EDataErrorType
        {
            InvalidFormat,
            NotSupported,
            CantOpenFile,
            FileOrDatabaseAccess,
            ErrorDatabaseLogin,
            InvalidUsername,
        }

        public DataException(string message, EDataErrorType errorType, Exception inner = null) : base(message, inner)
        {
            ErrorType = errorType;
        }

        public EDataErrorType ErrorType { get; }
    }
}

namespace DYMO.LabelAPI.UndoRedo
{
    /// <summary>A print job holds more labels than a printer job may.</summary>
    public class DYMOPrintJobTooBigException : Exception
    {
        public DYMOPrintJobTooBigException(string message = null) : base(message ?? "The print job is too big.") { }
    }
}
