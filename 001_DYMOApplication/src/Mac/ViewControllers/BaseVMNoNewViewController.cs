using DYMO.CrossPlatform.Common.MVVM;
using Foundation;
using ObjCRuntime;

namespace DYMO.Application.Mac.ViewControllers
{
	/// <summary>
	/// A controller whose view model is handed in (by its parent, a segue or the view model's
	/// GetViewController) rather than created by itself.
	/// </summary>
	public abstract class BaseVMNoNewViewController<T> : BaseViewController where T : BaseViewModel
	{
		private T _viewModel;

		#region Constructors

		public BaseVMNoNewViewController(NativeHandle handle) : base(handle)
		{
		}

		public BaseVMNoNewViewController(NSCoder coder) : base(coder)
		{
		}

		public BaseVMNoNewViewController(string nibName, NSBundle bundle) : base(nibName, bundle)
		{
		}

		#endregion

		/// <summary>
		/// The view model the bindings are made to. Setting it calls OnViewModelSet.
		/// </summary>
		public T ViewModel
		{
			get { return _viewModel; }
			set
			{
				_viewModel = value;
				OnViewModelSet();
			}
		}

		/// <summary>
		/// Called after each ViewModel assignment; a controller that can get a new view model
		/// after its view has loaded rebinds here.
		/// </summary>
		protected virtual void OnViewModelSet()
		{
		}
	}
}
