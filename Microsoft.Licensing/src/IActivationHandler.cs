/// <summary>
/// Contract for an object that consumes data read through a BinaryObjectReader.
/// </summary>
internal interface IActivationHandler
{
	void Handle(BinaryObjectReader reader);
}
