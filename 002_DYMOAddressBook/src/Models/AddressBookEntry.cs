/*
 * Maps one address book entry to a row of the addresslistentry table through sqlite-net
 * attributes. It holds the separate address fields, a combined address text and the raw data used
 * for matching.
 */
using System;
using SQLite;

namespace DYMO.AddressBook.Models
{
    [Table ("addresslistentry")]
    public class AddressBookEntry
    {
        /// <summary>
        /// SQLite assigns the ID on insert; AddressBookDB deletes and updates entries by it.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("id")]
        public int ID { get; set; }

        /// <summary>
        /// Holds the ID of the owning AddressList; the list queries in AddressBookDB filter on it.
        /// </summary>
        [Column("listid")]
        public int ListID { get; set; }

        [Column("firstname")]
        public string FirstName { get; set; }

        [Column("lastname")]
        public string LastName { get; set; }

        [Column("company")]
        public string Company { get; set; }

        [Column("address2")]
        public string Address1 { get; set; }

        [Column("address3")]
        public string Address2 { get; set; }

        [Column("address1")]
        public string Address3 { get; set; }

        [Column("city")]
        public string City { get; set; }

        [Column("state")]
        public string State { get; set; }

        [Column("zip")]
        public string Zip { get; set; }

        [Column("country")]
        public string Country { get; set; }
        
        [Column("email")]
        public string Email { get; set; }

        [Column("phone")]
        public String Phone { get; set; }

        [Column("address")]
        public String Address { get; set; }

        [Column("rawdata")]
        public String RawData { get; set; }

        [Column("fixed")]
        public bool Fixed { get; set; }
    }
}
