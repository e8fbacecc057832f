/*
 * Reads a signed-in user's contacts from the Google People API and turns each one into a
 * DYMOContact. GetAccessToken gets a bearer token for the read-only contacts scope from the
 * IGoogleAuth that the service locator supplies. GetContacts then sends one request with that
 * token. It converts each returned Person through CreateDYMOContactFromGooglePerson, which uses
 * the two type-mapping methods to turn Google's type strings into DYMO enums. The class is
 * exported as an IContactsHelper, and ContactProvider reports it as the Google provider.
 */
using DYMO.Application.Interfaces;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using Google.Apis.Auth.OAuth2.Responses;
using RestSharp;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace DYMO.Application.Shared.Helpers
{
    [DYMOExport(typeof(IContactsHelper))]
    public class GoogleContactsHelper: IContactsHelper
    {
        #region Public Properties

        public EContactProvider ContactProvider
        {
            get
            {
                return EContactProvider.Google;
            }
        }

        public string ContactProviderIconURL
        {
            get
            {
                return "https://www.google.com/images/branding/googlelogo/1x/googlelogo_color_272x92dp.png";
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// One RestClient, made in the constructor and used by every GetContacts call; it has no
        /// base URL, so requests carry the full endpoint address.
        /// </summary>
        private RestClient _googleClient;

        // NEW API
        private const String NEW_ALL_CONTACTS_ENDPOINT = "https://people.googleapis.com/v1/people/me/connections";

        private const string GOOG_CONTACTS_SCOPE = "https://www.googleapis.com/auth/contacts.readonly";

        #endregion

        #region Constructor

        public GoogleContactsHelper()
        {
            _googleClient = new RestClient();
        }
        #endregion

        #region IContactsHelper 
        public async Task<EnumerableCollection<DYMOContact>> GetContacts(string accessToken)
        {
            var contacts = new EnumerableCollection<DYMOContact>();

            var request = new RestRequest(NEW_ALL_CONTACTS_ENDPOINT);
            request.AddParameter("Authorization", "Bearer " + accessToken, ParameterType.HttpHeader);
            // personFields limits the response to the fields CreateDYMOContactFromGooglePerson
            // reads: names, emails, phones, addresses and organizations.
            request.AddQueryParameter("personFields", "names,emailAddresses,phoneNumbers,addresses,organizations");
            // Asks for up to 1000 connections in this one response; only the connections it
            // contains are converted.
            request.AddQueryParameter("pageSize", "1000");

            var response =  await _googleClient.ExecuteAsync<ListConnectionsResponse>(request);
            // Any status other than 200 throws, so callers can tell a failure apart from an
            // account with no contacts.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var people = response.Data.Connections;
                // An account with no connections returns a null list rather than an empty one, so
                // this returns the empty collection without error.
                if (people == null)
                {
                    return contacts;
                }

                // Conversion runs on a thread-pool thread. Because it is awaited, the collection
                // is fully filled before it is returned, and only that thread adds to it.
                await Task.Run(() =>
                {
                    foreach (Person person in people)
                    {
                        contacts.Add(CreateDYMOContactFromGooglePerson(person));
                    }
                });
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                throw new Exception("Bad Request to Google Contacts : " + response.Content);
            }
            else
            {
                throw new Exception("Google Contacts request failed (" + response.StatusCode + ") : " + response.Content);
            }


            return contacts;
        }

        /// <summary>
        /// Returns null, after logging, for any exception, including cancellation through the
        /// token, so callers must treat null as "no token".
        /// </summary>
        public async Task<string> GetAccessToken(CancellationToken token)
        {
            try
            {
                IGoogleAuth googleAuth = ServiceLocator.Instance.CreateTypeFromInterface<IGoogleAuth>();
                return await googleAuth.GetAccessToken(new string[] { GOOG_CONTACTS_SCOPE }, token);
            }
            catch (TokenResponseException e)
            {
                DYMOLog.Error(e);
                return null;
            }
            catch(OperationCanceledException e)
            {
                DYMOLog.Error(e);
                return null;
            }
            catch(Exception e)
            {
                DYMOLog.Error(e);
                return null;
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Creates the DYMO contact from Google person.
        /// </summary>
        /// <returns>The DYMO contact from Google person.</returns>
        /// <param name="person">Person.</param>
        private DYMOContact CreateDYMOContactFromGooglePerson(Person person)
        {
            // Names come from the first Names entry only and stay null when there are none.
            // Company falls back to an empty string when the person has no organization.
            var contact = new DYMOContact
            {
                FullName = person.Names?.FirstOrDefault()?.UnstructuredName,
                FirstName = person.Names?.FirstOrDefault()?.GivenName,
                LastName = person.Names?.FirstOrDefault()?.FamilyName,
                Company = person.Organizations?.FirstOrDefault()?.Name ?? "",
            };

            if (person.EmailAddresses != null)
            {
                // The primary flag is true only when there is exactly one entry. For example, a
                // single email of type "work" becomes AddEMail(Work, value, true), while two
                // emails are both added with false. Phones and addresses below follow the same
                // rule.
                if (person.EmailAddresses.Count == 1)
                {
                    contact.AddEMail(GetEAddressTypeFromGoogleEmailAddress(person.EmailAddresses.FirstOrDefault().Type), person.EmailAddresses.FirstOrDefault().Value, true);
                }
                else
                {
                    foreach (EmailAddress emailAddress in person.EmailAddresses)
                    {
                        contact.AddEMail(GetEAddressTypeFromGoogleEmailAddress(emailAddress.Type), emailAddress.Value, false);
                    }
                }
            }

            if (person.PhoneNumbers != null)
            {
                if (person.PhoneNumbers.Count == 1)
                {
                    contact.AddPhone(GetEPhoneTypeFromGooglePhoneNumber(person.PhoneNumbers.FirstOrDefault()), person.PhoneNumbers.FirstOrDefault().Value, true);
                }
                else
                {
                    foreach (PhoneNumber phoneNumber in person.PhoneNumbers)
                    {
                        contact.AddPhone(GetEPhoneTypeFromGooglePhoneNumber(phoneNumber), phoneNumber.Value, false);
                    }
                }
            }

            if (person.Addresses != null)
            {
                if (person.Addresses.Count == 1)
                {
                    // Mailing addresses reuse the email type mapping, because Google tags
                    // addresses with the same "home", "work" and "other" strings.
                    contact.AddMailingAddress(GetEAddressTypeFromGoogleEmailAddress(person.Addresses.FirstOrDefault().Type), person.Addresses.FirstOrDefault().FormattedValue, true);
                }
                else
                {
                    foreach (Address address in person.Addresses)
                    {
                        contact.AddMailingAddress(GetEAddressTypeFromGoogleEmailAddress(address.Type), address.FormattedValue, false);
                    }
                }
            }

            return contact;
        }

        /// <summary>
        /// Maps Google's type string to EAddressType. A null type or any other string, such as
        /// "school", falls to the default and becomes Other.
        /// </summary>
        private EAddressType GetEAddressTypeFromGoogleEmailAddress(string Type)
        {
            switch(Type)
            {
                case "home":
                    return EAddressType.Home;
                case "work":
                    return EAddressType.Work;
                case "other":
                default:
                    return EAddressType.Other;
            }
        }

        /// <summary>
        /// Maps a phone's type string to EPhoneType. Values not listed here, such as "homeFax", or
        /// a null type, become Other.
        /// </summary>
        private EPhoneType GetEPhoneTypeFromGooglePhoneNumber(PhoneNumber phoneNumber)
        {
            switch(phoneNumber.Type)
            {
                case "home":
                    return EPhoneType.Home;
                case "work":
                    return EPhoneType.Work;
                case "mobile":
                    return EPhoneType.Mobile;
                case "pager":
                    return EPhoneType.Pager;
                case "other":
                default:
                    return EPhoneType.Other;
            }
        }  

        #endregion
    }
}
