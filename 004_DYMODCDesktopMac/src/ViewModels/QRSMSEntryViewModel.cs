/*
 * SMS QR entry view model; it reports EQRCodeType.SMS, and its Initialize does nothing.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class QRSMSEntryViewModel : BaseQRVM
	{
		#region public properties

		public override EQRCodeType QRCodeType
		{ get { return EQRCodeType.SMS; } }

		#endregion

		#region public functions

		public override void Initialize()
		{
			
		}
		#endregion

	}
}
