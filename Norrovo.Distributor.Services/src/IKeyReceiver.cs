internal interface IKeyReceiver
{
	/// <summary>
	/// Callback contract for handing one key object to an implementer.
	/// </summary>
	void ReceiveKey(KM2052_6e3db key);
}
