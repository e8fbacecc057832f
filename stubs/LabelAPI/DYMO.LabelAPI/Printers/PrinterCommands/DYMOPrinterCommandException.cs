// Stand-in for the printer library's DYMOPrinterCommandException: a printer command failed.
using System;

namespace DYMO.PrinterCommands
{
    public class DYMOPrinterCommandException : Exception
    {
        public DYMOPrinterCommandException(string message) : base(message)
        {
        }
    }
}
