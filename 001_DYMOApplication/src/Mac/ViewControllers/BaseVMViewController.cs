using DYMO.CrossPlatform.Common.MVVM;
using Foundation;
using ObjCRuntime;

namespace DYMO.Application.Mac.ViewControllers
{
	/// <summary>
	/// A controller that creates its own view model when it is created, so the view model is
	/// there before the view loads.
	/// </summary>
	public abstract class BaseVMViewController<T> : BaseVMNoNewViewController<T> where T : BaseViewModel, new()
	{
		public BaseVMViewController(NativeHandle handle) : base(handle)
		{
			ViewModel = new T();
		}

		public BaseVMViewController(NSCoder coder) : base(coder)
		{
			ViewModel = new T();
		}

		public BaseVMViewController(string nibName, NSBundle bundle) : base(nibName, bundle)
		{
			ViewModel = new T();
		}
	}
}
