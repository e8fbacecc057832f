/*
 * Pairs a display name with an EOrderAddress value, as one entry in an address ordering choice.
 */
using DYMO.Application.AllPlatforms.Enums;

namespace DYMO.DCDesktop.Models
{
    public class OrderByAddressModel
    {
        public string DisplayName { get; set; }
        public EOrderAddress OrderBy { get; set; }

        public OrderByAddressModel(string name, EOrderAddress orderBy)
        {
            DisplayName = name;
            OrderBy = orderBy;
        }
    }
}
