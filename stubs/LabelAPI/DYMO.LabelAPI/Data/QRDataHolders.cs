// Stand-in for the label engine's QR code data holders (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Xml;

namespace DYMO.LabelAPI
{
    /// <summary>
    /// Base of the QR data holders. The holder's string properties are its content; in XML each is
    /// an element of that name.
    /// </summary>
    public abstract class DataHolder : IDataHolder
    {
        private static readonly Regex PhoneRule = new Regex(@"^\+?[0-9 ()\-]{3,}$");
        private static readonly Regex EmailRule = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract EQRCodeType QRCodeType { get; }
        public abstract bool IsValid { get; }
        public abstract string ToQRString();

        /// <summary>Only vCard data takes a contact's details.</summary>
        public virtual DYMOContact SelectedContact { get; set; }

        /// <summary>Makes the holder for a QR type.</summary>
        public static DataHolder Create(EQRCodeType type) => type switch
        {
            EQRCodeType.Telephone or EQRCodeType.Voice => new PhoneDataHolder(type),
            EQRCodeType.SMS => new SMSDataHolder(),
            EQRCodeType.Email => new EmailDataHolder(),
            EQRCodeType.vCard => new VCardDataHolder(),
            _ => new MappableValueDataHolder(type),
        };

        protected static bool IsPhone(string s) => !string.IsNullOrWhiteSpace(s) && PhoneRule.IsMatch(s.Trim());
        protected static bool IsEmail(string s) => !string.IsNullOrWhiteSpace(s) && EmailRule.IsMatch(s.Trim());
        protected static bool Has(string s) => !string.IsNullOrWhiteSpace(s);

        protected void Set(ref string field, string value, [CallerMemberName] string name = null)
        {
            if (field == value)
                return;
            field = value ?? string.Empty;
            // Validity properties follow their value, so every property is announced.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        private IEnumerable<PropertyInfo> Content => GetType().GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite);

        public virtual void Write(XmlWriter w)
        {
            foreach (var p in Content)
                LabelXml.Element(w, p.Name, p.GetValue(this));
        }

        public virtual bool Read(XmlReader r)
        {
            var p = Content.FirstOrDefault(c => c.Name == r.Name);
            if (p == null)
                return false;
            p.SetValue(this, r.ReadElementContentAsString());
            return true;
        }

        public DataHolder Clone()
        {
            var clone = Create(QRCodeType);
            foreach (var p in Content)
                p.SetValue(clone, p.GetValue(this));
            return clone;
        }
    }

    /// <summary>Text, web page or Wi-Fi data: one value that may map data columns.</summary>
    public class MappableValueDataHolder : DataHolder
    {
        private readonly EQRCodeType _type;
        private DataString _value = new DataString();

        public event EventHandler DataMappingChanged;

        public MappableValueDataHolder(EQRCodeType type)
        {
            _type = type;
        }

        public override EQRCodeType QRCodeType => _type;

        public DataString Value
        {
            get => _value;
            set
            {
                _value = value ?? new DataString();
                DataMappingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override bool IsValid => Has(_value.Value);
        public override string ToQRString() => _value.Value;

        public override void Write(XmlWriter w)
        {
            LabelXml.Element(w, "Value", _value.Text);
            foreach (var c in _value.MappedColumns)
                LabelXml.Element(w, "MappedColumn", c);
        }

        public override bool Read(XmlReader r)
        {
            switch (r.Name)
            {
                case "Value": _value.Text = r.ReadElementContentAsString(); return true;
                case "MappedColumn": _value.MappedColumns.Add(LabelXml.Text(r)); return true;
                default: return false;
            }
        }
    }

    public class PhoneDataHolder : DataHolder
    {
        private readonly EQRCodeType _type;
        private string _phoneNumber = string.Empty;

        public PhoneDataHolder(EQRCodeType type)
        {
            _type = type;
        }

        public override EQRCodeType QRCodeType => _type;
        public string PhoneNumber { get => _phoneNumber; set => Set(ref _phoneNumber, value); }
        public bool IsPhoneNumberValid => IsPhone(_phoneNumber);
        public override bool IsValid => IsPhoneNumberValid;
        public override string ToQRString() => "TEL:" + _phoneNumber;
    }

    public class SMSDataHolder : DataHolder
    {
        private string _phoneNumber = string.Empty;
        private string _message = string.Empty;

        public override EQRCodeType QRCodeType => EQRCodeType.SMS;
        public string PhoneNumber { get => _phoneNumber; set => Set(ref _phoneNumber, value); }
        public string Message { get => _message; set => Set(ref _message, value); }
        public bool IsPhoneNumberValid => IsPhone(_phoneNumber);
        public bool IsMessageValid => Has(_message);
        public override bool IsValid => IsPhoneNumberValid && IsMessageValid;
        public override string ToQRString() => $"SMSTO:{_phoneNumber}:{_message}";
    }

    public class EmailDataHolder : DataHolder
    {
        private string _to = string.Empty;
        private string _subject = string.Empty;
        private string _message = string.Empty;

        public override EQRCodeType QRCodeType => EQRCodeType.Email;
        public string To { get => _to; set => Set(ref _to, value); }
        public string Subject { get => _subject; set => Set(ref _subject, value); }
        public string Message { get => _message; set => Set(ref _message, value); }
        public bool IsToValid => IsEmail(_to);
        public bool IsSubjectValid => Has(_subject);
        public bool IsMessageValid => Has(_message);
        public override bool IsValid => IsToValid && (IsSubjectValid || IsMessageValid);
        public override string ToQRString() => $"MATMSG:TO:{_to};SUB:{_subject};BODY:{_message};;";
    }

    public class VCardDataHolder : DataHolder
    {
        private string _firstName = string.Empty, _lastName = string.Empty, _company = string.Empty, _title = string.Empty;
        private string _phoneNumber = string.Empty, _email = string.Empty, _address = string.Empty, _webpage = string.Empty;

        public override EQRCodeType QRCodeType => EQRCodeType.vCard;
        public string FirstName { get => _firstName; set => Set(ref _firstName, value); }
        public string LastName { get => _lastName; set => Set(ref _lastName, value); }
        public string Company { get => _company; set => Set(ref _company, value); }
        public string Title { get => _title; set => Set(ref _title, value); }
        public string PhoneNumber { get => _phoneNumber; set => Set(ref _phoneNumber, value); }
        public string Email { get => _email; set => Set(ref _email, value); }
        public string Address { get => _address; set => Set(ref _address, value); }
        public string Webpage { get => _webpage; set => Set(ref _webpage, value); }
        public override DYMOContact SelectedContact
        {
            get => base.SelectedContact;
            set
            {
                base.SelectedContact = value;
                if (value == null)
                    return;
                FirstName = value.FirstName;
                LastName = value.LastName;
                Company = value.Company;
                PhoneNumber = value.DefaultPhoneNumber.Value;
                Email = value.DefaultEMail.Value;
                Address = value.DefaultMailingAddress.Value;
            }
        }

        public bool IsVCardFirstNameValid => Has(_firstName) || Has(_lastName);
        public bool IsVCardLastNameValid => Has(_firstName) || Has(_lastName);
        public bool IsVCardPhoneNumberValid => !Has(_phoneNumber) || IsPhone(_phoneNumber);
        public bool IsVCardEmailValid => !Has(_email) || IsEmail(_email);
        public override bool IsValid => IsVCardFirstNameValid && IsVCardPhoneNumberValid && IsVCardEmailValid;

        public override string ToQRString() => string.Join("\n", "BEGIN:VCARD", "VERSION:3.0", $"N:{_lastName};{_firstName}", $"ORG:{_company}",
            $"TITLE:{_title}", $"TEL:{_phoneNumber}", $"EMAIL:{_email}", $"ADR:;;{_address}", $"URL:{_webpage}", "END:VCARD");
    }
}
