/*
 * Phone QR entry view model; it reports EQRCodeType.Voice, and its Initialize does nothing.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class QRPhoneEntryViewModel : BaseQRVM
	{
		#region public properties

		public override EQRCodeType QRCodeType
			{ get { return EQRCodeType.Voice; } }

		#endregion

		#region public functions

		public override void Initialize()
		{

		}
		#endregion
	}
}
