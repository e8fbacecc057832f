using System;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.ViewModels.AddressBookVMs
{
    /// <summary>
    /// Corrects a postal address through the address correction service. The service is not
    /// reachable from this build (it has no network), so every request ends in
    /// <see cref="AddressFixingApiUnreacheableException"/> and the address is left as it is.
    /// </summary>
    public static class AddressFixer
    {
        /// <summary>
        /// The corrected form of the address.
        /// </summary>
        /// <exception cref="UnableToFixAddressException">The service could not correct the address.</exception>
        /// <exception cref="AddressFixingApiUnreacheableException">The service could not be reached.</exception>
        public static Task<string> CorrectAddress(string address)
        {
            return Task.FromException<string>(new AddressFixingApiUnreacheableException("The address correction service is not reachable."));
        }

        public class UnableToFixAddressException : Exception
        {
            public UnableToFixAddressException(string message) : base(message) { }
        }

        public class AddressFixingApiUnreacheableException : Exception
        {
            public AddressFixingApiUnreacheableException(string message) : base(message) { }
        }
    }
}
