using SQLite;

namespace DYMO.AddressBook
{
    /// <summary>
    /// One named address list; its entries refer to it by ListID.
    /// </summary>
    [Table("addresslist")]
    public class AddressList
    {
        [PrimaryKey, AutoIncrement, Column("id")]
        public int ID { get; set; }

        [Column("name")]
        public string Name { get; set; }
    }
}
