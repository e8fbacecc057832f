// Stand-in for the label engine's contact (see stubs/README.md).
using System.Collections.Generic;
using System.Linq;

namespace DYMO.LabelAPI
{
    /// <summary>One value of a contact (an e-mail, phone number or mailing address) with its kind.</summary>
    public class DYMOContactEntry<TType>
    {
        public DYMOContactEntry(TType type, string value, bool isDefault)
        {
            Type = type;
            Value = value;
            IsDefault = isDefault;
        }

        public TType Type { get; }
        public string Value { get; }
        public bool IsDefault { get; }
    }

    /// <summary>A contact imported from an address book: names, e-mails, phone numbers and mailing addresses.</summary>
    public class DYMOContact
    {
        private static readonly DYMOContactEntry<EAddressType> NoAddress = new DYMOContactEntry<EAddressType>(EAddressType.Other, string.Empty, false);
        private static readonly DYMOContactEntry<EPhoneType> NoPhone = new DYMOContactEntry<EPhoneType>(EPhoneType.Other, string.Empty, false);

        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Company { get; set; }
        public string Occupation { get; set; }

        public List<DYMOContactEntry<EAddressType>> EMails { get; } = new List<DYMOContactEntry<EAddressType>>();
        public List<DYMOContactEntry<EPhoneType>> PhoneNumbers { get; } = new List<DYMOContactEntry<EPhoneType>>();
        public List<DYMOContactEntry<EAddressType>> MailingAddresses { get; } = new List<DYMOContactEntry<EAddressType>>();

        public void AddEMail(EAddressType type, string value, bool isDefault = false) => EMails.Add(new DYMOContactEntry<EAddressType>(type, value, isDefault));
        public void AddPhone(EPhoneType type, string value, bool isDefault = false) => PhoneNumbers.Add(new DYMOContactEntry<EPhoneType>(type, value, isDefault));
        public void AddMailingAddress(EAddressType type, string value, bool isDefault = false) => MailingAddresses.Add(new DYMOContactEntry<EAddressType>(type, value, isDefault));

        /// <summary>The entry marked default, else the first, else an empty one.</summary>
        public DYMOContactEntry<EAddressType> DefaultEMail => Default(EMails, NoAddress);
        public DYMOContactEntry<EPhoneType> DefaultPhoneNumber => Default(PhoneNumbers, NoPhone);
        public DYMOContactEntry<EAddressType> DefaultMailingAddress => Default(MailingAddresses, NoAddress);

        private static DYMOContactEntry<T> Default<T>(List<DYMOContactEntry<T>> entries, DYMOContactEntry<T> none) =>
            entries.FirstOrDefault(e => e.IsDefault) ?? entries.FirstOrDefault() ?? none;
    }
}
