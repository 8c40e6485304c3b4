/*
 * Per-permutation event source: handlers attached to Customize receive the customizations object,
 * the associated assembly and the permutation id each time RaiseCustomize runs, and nothing
 * happens when no handler is attached.
 */
using System;
using System.Reflection;
using Microsoft.Licensing;

namespace Norrovo.Runtime.Customizations
{
	public class PermutationCustomizations
	{
		public event EventHandler<PermutationCustomizations.CustomizeEventArgs> Customize;

		internal void RaiseCustomize(ISLMCustomizations customizations, Assembly associatedAssembly, string permutationShortId)
		{
			// Reading the delegate into a local first means that a handler removed on another
			// thread between the null check and the call cannot turn the call into a null
			// reference.
			EventHandler<PermutationCustomizations.CustomizeEventArgs> customize = this.Customize;
			if (customize != null)
			{
				// The sender is always null, so handlers must take all their data from the event
				// arguments.
				customize(null, new PermutationCustomizations.CustomizeEventArgs(customizations, associatedAssembly, permutationShortId));
			}
		}

		public class CustomizeEventArgs : EventArgs
		{
			internal CustomizeEventArgs(ISLMCustomizations customizations, Assembly associatedAssembly, string permutationShortId)
			{
				this.Customizations = customizations;
				this.AssociatedAssembly = associatedAssembly;
				this.PermutationShortId = permutationShortId;
			}

			public ISLMCustomizations Customizations;

			public Assembly AssociatedAssembly;

			public string PermutationShortId;
		}
	}
}
