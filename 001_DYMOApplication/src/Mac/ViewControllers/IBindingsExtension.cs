/*
 * Contract for setting control properties and for adding binding disposables to a collection that
 * the caller supplies.
 */
using System.Collections.Generic;
using System;
using System.Runtime.ConstrainedExecution;
using System.Collections.Concurrent;

namespace DYMO.Application.Mac.ViewControllers
{
	public interface IBindingsExtension
	{
		void SetControlProperties();

		void InitializeBindings(ICollection<IDisposable> bindings);
	}
}
