/*
 * vCard QR entry view model; it reports EQRCodeType.vCard, and its Initialize does nothing.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class QRVCardEntryViewModel : BaseQRVM
	{
		#region public properties

		public override EQRCodeType QRCodeType
			{ get { return EQRCodeType.vCard; } }
		
		#endregion

		#region public functions

		public override void Initialize()
		{
			
		}
		#endregion
	}
}
