/// <summary>
/// Activation handler that also writes its own data through a BinaryObjectWriter.
/// </summary>
internal interface IActivationStep : IActivationHandler
{
	void Process(BinaryObjectWriter writer);
}
