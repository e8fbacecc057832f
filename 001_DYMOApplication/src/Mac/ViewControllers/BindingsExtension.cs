using System;
using System.Collections.Generic;

namespace DYMO.Application.Mac.ViewControllers
{
	/// <summary>
	/// The bindings of a view that is not a view controller. Its owner reports when it appears
	/// and disappears: the bindings exist only while it is shown, and the control properties are
	/// set before the first bindings.
	/// </summary>
	public class BindingsExtension : IDisposable
	{
		private readonly IBindingsExtension _owner;
		private readonly List<IDisposable> _bindings = new List<IDisposable>();
		private bool _controlPropertiesSet;
		private bool _isAppeared;

		public BindingsExtension(IBindingsExtension owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Creates the bindings, unless they already exist.
		/// </summary>
		public void OnViewAppear()
		{
			if (_isAppeared)
				return;

			_isAppeared = true;
			if (!_controlPropertiesSet)
			{
				_controlPropertiesSet = true;
				_owner.SetControlProperties();
			}
			_owner.InitializeBindings(_bindings);
		}

		public void OnViewDisappear()
		{
			_isAppeared = false;
			ClearBindings();
		}

		/// <summary>
		/// Recreates the bindings of a shown view, after what they read (its view model) changed; a
		/// hidden view gets them when it appears.
		/// </summary>
		public void UpdateBindings()
		{
			if (!_isAppeared)
				return;

			ClearBindings();
			_owner.InitializeBindings(_bindings);
		}

		private void ClearBindings()
		{
			foreach (IDisposable binding in _bindings)
			{
				binding.Dispose();
			}
			_bindings.Clear();
		}

		public void Dispose()
		{
			OnViewDisappear();
		}
	}
}
