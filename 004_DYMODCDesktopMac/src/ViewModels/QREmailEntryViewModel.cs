/*
 * Email QR entry view model; it reports EQRCodeType.Email, and its Initialize does nothing.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class QREmailEntryViewModel : BaseQRVM
	{
		#region public properties

		public override EQRCodeType QRCodeType
			{ get { return EQRCodeType.Email; } }
		
		#endregion

		#region public functions

		public override void Initialize()
		{
			
		}
		#endregion
	}
}
