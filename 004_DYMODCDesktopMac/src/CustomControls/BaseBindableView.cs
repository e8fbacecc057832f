using System;
using System.Collections.Generic;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	/// <summary>Basic implementation of generic CustomView with specific generic type viewmodel.</summary>
	public abstract class BaseBindableView<TViewModel> : BaseAutolayoutCustomView, IBindingsExtension where TViewModel : BaseViewModel
	{
		/// <summary>
		/// Created in every constructor before ViewModel can be set, since the ViewModel setter
		/// uses it.
		/// </summary>
		private BindingsExtension _bindingsExtension;
		private TViewModel _viewModel;

		[Export("initWithCoder:")]
		public BaseBindableView(NSCoder coder) : base(coder)
		{
			LocalInitialize();
		}

		[Export("initWithFrame:")]
		public BaseBindableView(CoreGraphics.CGRect frameRect) : base(frameRect)
		{
			LocalInitialize();
		}

		public BaseBindableView(NativeHandle handle) : base(handle)
		{
			LocalInitialize();
		}

		private void LocalInitialize()
		{
			_bindingsExtension = new BindingsExtension(this);
		}

		/// <summary>Sets the control properties similar to the properties we may have in XAML.</summary>
		public abstract void SetControlProperties();

		/// <summary>Initializes the bindings, initial values and event handlers.</summary>
		/// <param name="bindings">for collecting all bindings that should be disposed, when changing BindingContext.</param>
		public abstract void InitializeBindings(ICollection<IDisposable> bindings);

		public TViewModel ViewModel
		{
			get
			{
				return _viewModel;
			}
			set
			{
				_viewModel = value;
				// Every assignment, including null or the same instance, refreshes the bindings.
				_bindingsExtension.UpdateBindings();
			}
		}

		/// <summary>
		/// Bindings are dropped when the view leaves its superview and restored when it is added to
		/// one.
		/// </summary>
		public override void ViewDidMoveToSuperview()
		{
			base.ViewDidMoveToSuperview();
			if (Superview == null)
			{
				_bindingsExtension.OnViewDisappear();
			}
			else
			{
				_bindingsExtension.OnViewAppear();
			}
		}

		/// <summary>
		/// Also tied to the window, so moving the view between windows or closing one detaches and
		/// reattaches bindings; appear and disappear can therefore run more than once.
		/// </summary>
		public override void ViewDidMoveToWindow()
		{
			base.ViewDidMoveToWindow();
			if (Window == null)
			{
				_bindingsExtension.OnViewDisappear();
			}
			else
			{
				_bindingsExtension.OnViewAppear();
			}
		}
	}
}
