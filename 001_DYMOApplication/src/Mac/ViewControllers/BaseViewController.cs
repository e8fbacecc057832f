using System;
using System.Collections.Generic;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.Application.Mac.ViewControllers
{
	/// <summary>
	/// Base of the view controllers. When the view has loaded it sets the control properties, then
	/// creates the bindings (an embedded controller after its parent), which it keeps in Bindings
	/// and disposes together.
	/// </summary>
	public abstract class BaseViewController : NSViewController
	{
		#region Fields

		private IDYMOEventService _eventService;
		private float _viewHeight;
		private readonly List<BaseViewController> _childrenToSetUp = new List<BaseViewController>();

		#endregion

		#region Constructors

		public BaseViewController(NativeHandle handle) : base(handle)
		{
		}

		public BaseViewController(NSCoder coder) : base(coder)
		{
		}

		public BaseViewController(string nibName, NSBundle bundle) : base(nibName, bundle)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// The bindings of the controller; ClearBindings disposes them.
		/// </summary>
		protected ICollection<IDisposable> Bindings { get; } = new List<IDisposable>();

		/// <summary>
		/// True once ViewDidLoad has run, so the outlets exist.
		/// </summary>
		protected bool ViewLoaded { get; private set; }

		/// <summary>
		/// True once the controls are set and the bindings made.
		/// </summary>
		protected bool IsSetUp { get; private set; }

		/// <summary>
		/// True once the view has begun to appear for the first time.
		/// </summary>
		protected bool IsAlreadyAppeared { get; private set; }

		protected IDYMOEventService EventService => _eventService ?? (_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);

		/// <summary>
		/// The height constraint of the scroll content that shows this controller, handed in by the
		/// view swap that shows it.
		/// </summary>
		public NSLayoutConstraint ScrollHeightConst { get; set; }

		/// <summary>
		/// The height the content needs; a change is passed on to ScrollHeightConst, so the
		/// scroll content follows expanding and collapsing sections.
		/// </summary>
		public float ViewHeight
		{
			get { return _viewHeight; }
			set
			{
				_viewHeight = value;
				if (ScrollHeightConst != null)
				{
					ScrollHeightConst.Constant = value;
				}
			}
		}

		#endregion

		#region View life cycle

		/// <summary>
		/// Sets the view up, unless it is embedded in a parent not set up yet: a parent hands its
		/// embedded controllers their view models while it sets up, then sets them up.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			ViewLoaded = true;
			if (ParentViewController is BaseViewController parent && !parent.IsSetUp)
			{
				parent._childrenToSetUp.Add(this);
			}
			else
			{
				SetUp();
			}
		}

		private void SetUp()
		{
			SetControlProperties();
			InitializeBindings();
			IsSetUp = true;
			foreach (BaseViewController child in _childrenToSetUp)
			{
				child.SetUp();
			}
			_childrenToSetUp.Clear();
		}

		/// <summary>
		/// A view shown again is bound again, to the view model it has then (one handed in while it
		/// was away or still shown takes effect here).
		/// </summary>
		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			if (IsAlreadyAppeared && IsSetUp)
			{
				ClearBindings();
				InitializeBindings();
			}
			IsAlreadyAppeared = true;
		}

		/// <summary>
		/// A view that is gone is unbound until it is shown again, so the commands of a page that
		/// was swapped out are no longer asked whether they can run.
		/// </summary>
		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();
			ClearBindings();
		}

		#endregion

		#region Bindings

		/// <summary>
		/// Sets the control properties, as a XAML view would declare them. Runs before the bindings.
		/// </summary>
		protected virtual void SetControlProperties()
		{
		}

		/// <summary>
		/// Creates the bindings and adds each to Bindings.
		/// </summary>
		protected abstract void InitializeBindings();

		/// <summary>
		/// Disposes the bindings and empties Bindings, so InitializeBindings can run again.
		/// </summary>
		protected virtual void ClearBindings()
		{
			foreach (IDisposable binding in Bindings)
			{
				binding.Dispose();
			}
			Bindings.Clear();
		}

		#endregion

		/// <summary>
		/// A new controller of the storyboard, by its identifier.
		/// </summary>
		protected NSViewController GetVC(string storyboardName, string identifier)
		{
			return (NSViewController)NSStoryboard.FromName(storyboardName, null).InstantiateControllerWithIdentifier(identifier);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ClearBindings();
			}
			base.Dispose(disposing);
		}
	}
}
