// Stand-in for the label engine's DYMOCommunicationException: a printer could not be reached.
using System;

namespace DYMO.LabelAPI.Interfaces
{
    public class DYMOCommunicationException : Exception
    {
        public DYMOCommunicationException(string message) : base(message)
        {
        }
    }
}
