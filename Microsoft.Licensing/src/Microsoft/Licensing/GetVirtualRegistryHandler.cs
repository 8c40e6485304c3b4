/*
 * Callback signature that takes no arguments and returns an ISLMVirtualRegistry.
 */
namespace Microsoft.Licensing
{
	public delegate ISLMVirtualRegistry GetVirtualRegistryHandler();
}
