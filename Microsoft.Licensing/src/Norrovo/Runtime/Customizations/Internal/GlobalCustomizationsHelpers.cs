/*
 * Static entry point that looks up the permutation's customization object, creating it if needed,
 * and raises its Customize event with the same three arguments.
 */
using System.Reflection;
using Microsoft.Licensing;

namespace Norrovo.Runtime.Customizations.Internal
{
	public static class GlobalCustomizationsHelpers
	{
		public static void OnCustomize(ISLMCustomizations customizations, Assembly associatedAssembly, string permutationShortId)
		{
			GlobalCustomizations.Instance.PermutationCustomizationsFor(permutationShortId).RaiseCustomize(customizations, associatedAssembly, permutationShortId);
		}
	}
}
