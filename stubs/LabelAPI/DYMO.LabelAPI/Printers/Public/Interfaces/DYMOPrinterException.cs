// Stand-in for the label engine's DYMOPrinterException: a printer refused or failed a request.
using System;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public class DYMOPrinterException : Exception
    {
        public DYMOPrinterException(string message) : base(message)
        {
        }
    }
}
