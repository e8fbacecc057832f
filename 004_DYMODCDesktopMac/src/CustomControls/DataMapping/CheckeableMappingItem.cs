/*
 * Plain data holder pairing an item ID and its display text with a selection flag.
 */
namespace DYMO.DCDesktop.Mac.CustomControls.DataMapping
{
	public class CheckeableMappingItem
	{
		public bool IsSelected {
			get;
			set;
		}

		public string ItemID {
			get;
			set;
		}

		public string ItemTextDisplay {
			get;
			set;
		}
	}
}
