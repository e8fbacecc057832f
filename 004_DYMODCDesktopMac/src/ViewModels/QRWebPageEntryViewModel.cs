/*
 * Web page QR entry view model; it reports EQRCodeType.WebPage, and its Initialize does nothing.
 */
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public class QRWebPageEntryViewModel : BaseQRVM
	{
		#region public properties

		public override EQRCodeType QRCodeType
			{ get { return EQRCodeType.WebPage; } }
		
		#endregion

		#region public functions

		public override void Initialize()
		{
			
		}
		#endregion
	}
}
