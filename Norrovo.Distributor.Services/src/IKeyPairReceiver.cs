/// <summary>
/// Extends the single-key receiver with a method that accepts a key pair object.
/// </summary>
internal interface IKeyPairReceiver : IKeyReceiver
{
	void ReceiveKeyPair(KK2052_6e3db keyPair);
}
