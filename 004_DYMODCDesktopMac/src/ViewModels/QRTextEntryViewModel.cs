/*
 * Plain-text QR entry view model; it reports EQRCodeType.Text, and its Initialize does nothing.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class QRTextEntryViewModel : BaseQRVM
	{
		#region public properties

		public override EQRCodeType QRCodeType
			{ get { return EQRCodeType.Text; } }
		
		#endregion

		#region public functions

		public override void Initialize()
		{
			
		}
		#endregion
	}
}
