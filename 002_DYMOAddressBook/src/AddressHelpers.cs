/*
 * Builds a multi-line address block from separate fields, skipping empty ones and joining the
 * name, and the city, state and ZIP, onto single lines.
 */
using System.Text;

namespace DYMO.AddressBook
{
    public static class AddressHelpers
    {
        public static string GenerateAddressText(string firstName, string lastName, string company, string address1, string address2,
                                             string address3, string city, string state, string zip, string country, string phone, string email)
        {
            var sb = new StringBuilder();

            // Assumes US order:
            // 1. Company
            // 2. Recipient
            // 3. Address     (max 3 lines)
            // 4. City, State ZIP
            // 5. Country

            if (!string.IsNullOrEmpty(company))
                sb.AppendLine(company);

            if (!string.IsNullOrEmpty(firstName) || !string.IsNullOrEmpty(lastName))
                sb.AppendLine($"{firstName} {lastName}");

            if (!string.IsNullOrEmpty(address1))
                sb.AppendLine(address1);

            if (!string.IsNullOrEmpty(address2))
                sb.AppendLine(address2);

            if (!string.IsNullOrEmpty(address3))
                sb.AppendLine(address3);

            // Any one of the three parts writes the whole line: a city of Austin with no state or
            // ZIP gives "Austin, " with the comma and space kept.
            if (!string.IsNullOrEmpty(city) || !string.IsNullOrEmpty(state) || !string.IsNullOrEmpty(zip))
                sb.AppendLine($"{city}, {state} {zip}");

            if (!string.IsNullOrEmpty(country))
                sb.AppendLine(country);

            // Trim drops the newline after the last line and any spaces at either end of the
            // block.
            return sb.ToString().Trim();
        }
    }
}
