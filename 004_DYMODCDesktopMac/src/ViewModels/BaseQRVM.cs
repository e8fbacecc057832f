/*
 * Abstract base for QR data-entry view models. Each subclass reports its QR code type and
 * implements Initialize. DataHolder raises a property-change notification on every assignment,
 * including when the same value is assigned again.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.ViewModels
{
	public abstract class BaseQRVM : BaseViewModel
	{
		#region public properties

		public abstract EQRCodeType QRCodeType
		{ get; }

		#endregion

		#region public functions
		public abstract void Initialize();
		#endregion


		#region public properties
		public IDataHolder DataHolder
		{
			get => _dataHolder;
			set
			{
				_dataHolder = value;
				// The notification fires even when the new value equals the old one.
				OnPropertyChanged();
			}
		}

		#endregion

		#region private fields

		private IDataHolder _dataHolder;


		#endregion

		#region construct and destruct
		protected BaseQRVM()
		{
		}
		#endregion
	}
}
