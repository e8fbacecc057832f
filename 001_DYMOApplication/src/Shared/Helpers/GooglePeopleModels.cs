using System.Collections.Generic;

namespace DYMO.Application.Shared.Helpers
{
    /// <summary>
    /// The parts of the Google People API answer to people/me/connections that the contacts
    /// helper reads. The JSON fields are the camel-case forms of the property names.
    /// </summary>
    public class ListConnectionsResponse
    {
        public List<Person> Connections { get; set; }
    }

    public class Person
    {
        public List<Name> Names { get; set; }

        public List<Organization> Organizations { get; set; }

        public List<EmailAddress> EmailAddresses { get; set; }

        public List<PhoneNumber> PhoneNumbers { get; set; }

        public List<Address> Addresses { get; set; }
    }

    public class Name
    {
        public string UnstructuredName { get; set; }

        public string GivenName { get; set; }

        public string FamilyName { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
    }

    public class EmailAddress
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }

    public class PhoneNumber
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }

    public class Address
    {
        public string Type { get; set; }

        public string FormattedValue { get; set; }
    }
}
