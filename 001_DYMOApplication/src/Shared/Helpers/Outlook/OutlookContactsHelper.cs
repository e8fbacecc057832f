/*
 * Reads a user's contacts from Microsoft Graph and turns them into DYMOContacts. The JSON model
 * classes mirror one page of the /me/contacts response: a feed holds a list of entries plus a link
 * to the next page. OutlookContactsHelper first gets a bearer token from the IOutlookAuth that the
 * service locator supplies. GetContacts then follows the pages one after another, deserializing
 * each with Newtonsoft.Json and converting every entry through ContactFromEntry. The helper is
 * exported as an IContactsHelper for the Outlook provider.
 */
using DYMO.Application.Interfaces;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using System.Threading;

namespace DYMO.Application.Shared.Helpers.Outlook
{
    public class OutlookContactFeed
    {
        /// <summary>
        /// Absolute URL of the next page. It is absent on the last page, so it deserializes to
        /// null, and that ends the paging loop in GetContacts.
        /// </summary>
        [JsonProperty("@odata.nextLink")]
        public string NextLink { get; set; }

        [JsonProperty("value")]
        public List<OutlookContactEntry> Entries { get; set; }
    }

    public class OutlookContactEntry
    {
        [JsonProperty("displayName")]
        public string FullName { get; set; }
 
        [JsonProperty("givenName")]
        public string FirstName { get; set; }

        [JsonProperty("surname")]
        public string LastName { get; set; }
       
        /// <summary>
        /// JobTitle and CompanyName have no JsonProperty. Newtonsoft matches property names
        /// case-insensitively by default, so "jobTitle" and "companyName" still bind to them.
        /// </summary>
        public string JobTitle { get; set; }
        public string CompanyName { get; set; }

        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        [JsonProperty("homePhones")]
        public List<string> HomePhones { get; set; }

        [JsonProperty("businessPhones")]
        public List<string> WorkPhones { get; set; }

        [JsonProperty("emailAddresses")]
        public List<OutlookEmail> Emails { get; set; }

        [JsonProperty("otherAddress")]
        public OutlookPostalAddress OtherPostalAddress { get; set; }

        [JsonProperty("homeAddress")]
        public OutlookPostalAddress HomePostalAddress { get; set; }

        [JsonProperty("businessAddress")]
        public OutlookPostalAddress WorkPostalAddress { get; set; }

    }

    public class OutlookPostalAddress
    {
        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("postalcode")]
        public string PostalCode { get; set; }
        /// <summary>
        /// Returns an empty string when all four parts are blank, which ContactFromEntry uses to
        /// skip the address. Otherwise the result is "Street", a newline, then "City, State
        /// PostalCode". For example, "1 Main St", "Springfield", "IL" and "62701" give "1 Main St"
        /// and then "Springfield, IL 62701". Blank parts leave gaps, so a City of "Paris" alone
        /// gives a newline followed by "Paris, " and a trailing space.
        /// </summary>
        public string FullAddress
        {
            get
            {
                if ((string.IsNullOrWhiteSpace(Street))&&((string.IsNullOrWhiteSpace(City)))&&(string.IsNullOrWhiteSpace(State))&&(string.IsNullOrWhiteSpace(PostalCode)))
                {
                    return string.Empty;
                }
                return string.Format("{0}{1}{2}, {3} {4}", Street, Environment.NewLine, City, State, PostalCode);
            }
        }
    }

    public class OutlookEmail
    {
        [JsonProperty("address")]
        public string Value { get; set; }
    }

    [DYMOExport(typeof(IContactsHelper))]
    public class OutlookContactsHelper : IContactsHelper
    {
      
        #region Public Properties

        public EContactProvider ContactProvider
        {
            get
            {
                return EContactProvider.Outlook;
            }
        }

        public string ContactProviderIconURL
        {
            get
            {
                return "https://media.example/wp-content/uploads/2006/02/outlook_com.png";
            }
        }
        #endregion

        #region Private Members

        const string OUTLOOK_CLIENT_URL = "https://graph.microsoft.com/v1.0";
        const string CONTACTS_ENDPOINT = "/me/contacts";

        /// <summary>
        /// Built with the Graph base URL, so every request path must be relative to it; see the
        /// link trimming in GetContacts.
        /// </summary>
        private RestClient _outlookClient;
     
        /// <summary>
        /// Both scopes are passed together to IOutlookAuth in a single token request.
        /// </summary>
        private string[] _contactScopes = new string[] { "Contacts.Read", "Contacts.ReadWrite" };

        #endregion

        #region Constructor

        public OutlookContactsHelper()
        {
            _outlookClient = new RestClient(OUTLOOK_CLIENT_URL);
        }

        #endregion

        #region IContactsHelper 

        /// <summary>
        /// Only HTTP, web and MSAL "UI required" failures are logged and turned into null. Any
        /// other exception, including cancellation through the token, reaches the caller.
        /// </summary>
        public async Task<string> GetAccessToken(CancellationToken token = default(CancellationToken))
        {
            try
            {
                IOutlookAuth outlookAuth = ServiceLocator.Instance.CreateTypeFromInterface<IOutlookAuth>();
                return await outlookAuth.GetAccessToken(_contactScopes, token);
            }
            catch (HttpRequestException e)
            {
                DYMOLog.Error(e);
                return null;
            }
            catch (WebException e)
            {
                DYMOLog.Error(e);
                return null;
            }
            catch (Microsoft.Identity.Client.MsalUiRequiredException e)
            {
                DYMOLog.Error(e);
                return null;
            }
        }

        public async Task<EnumerableCollection<DYMOContact>> GetContacts(string accessToken)
        {
            var contacts = new EnumerableCollection<DYMOContact>();
            // A null or empty token returns an empty collection without making any request.
            if (!String.IsNullOrEmpty(accessToken))
            {
                // Paging starts at the relative contacts path. Each successful page appends its
                // entries and then replaces nextCallURL with that page's next link.
                var nextCallURL = CONTACTS_ENDPOINT;
                while (!String.IsNullOrEmpty(nextCallURL))
                {
                    var request = new RestRequest(nextCallURL);
                    request.AddParameter("Authorization", "Bearer " + accessToken, ParameterType.HttpHeader);
                    var response = await _outlookClient.ExecuteAsync(request);

                    // A non-OK page throws, so callers can tell a failure apart from an account
                    // with no contacts.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        OutlookContactFeed feed = JsonConvert.DeserializeObject<OutlookContactFeed>(response.Content);
                        foreach (var contactEntry in feed.Entries)
                        {
                            contacts.Add(ContactFromEntry(contactEntry));
                        }

                        nextCallURL = feed.NextLink;
                        if (!String.IsNullOrEmpty(nextCallURL))
                        {
                            nextCallURL = nextCallURL.Replace(OUTLOOK_CLIENT_URL, string.Empty);
                        }
                    }
                    else
                    {
                        throw new Exception("Outlook Contacts request failed (" + response.StatusCode + ") : " + response.Content);
                    }
                }
            }

            return contacts;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies names, job title and company directly, then adds every phone, postal address and
        /// email with the primary flag false.
        /// </summary>
        private DYMOContact ContactFromEntry(OutlookContactEntry entry)
        {
             
            var contact = new DYMOContact
            {
                FullName = entry.FullName,
                Occupation = entry.JobTitle,
                Company = entry.CompanyName,
                FirstName = entry.FirstName,
                LastName = entry.LastName,
            };

            // The mobile number is added only when it is non-empty. Each home and business number
            // is added with its matching type.
            if (!String.IsNullOrEmpty(entry.MobilePhone))
                contact.AddPhone(EPhoneType.Mobile, entry.MobilePhone, false);

            foreach (string item in entry.HomePhones)
                contact.AddPhone(EPhoneType.Home, item, false);

            foreach (string item in entry.WorkPhones)
                contact.AddPhone(EPhoneType.Work, item, false);

            // Postal addresses are added in the order other, home, work, and only when FullAddress
            // is not blank.
            if (!string.IsNullOrWhiteSpace(entry.OtherPostalAddress.FullAddress))
                contact.AddMailingAddress(EAddressType.Other, entry.OtherPostalAddress.FullAddress, false);

            if (!string.IsNullOrWhiteSpace(entry.HomePostalAddress.FullAddress))
                contact.AddMailingAddress(EAddressType.Home, entry.HomePostalAddress.FullAddress, false);

            if (!string.IsNullOrWhiteSpace(entry.WorkPostalAddress.FullAddress))
                contact.AddMailingAddress(EAddressType.Work, entry.WorkPostalAddress.FullAddress, false);

            // Every email is added as Other, because OutlookEmail carries only the address and no
            // type.
            foreach (OutlookEmail email in entry.Emails)
                contact.AddEMail(EAddressType.Other, email.Value, false);

            return contact;
        }

        #endregion
    }
}
