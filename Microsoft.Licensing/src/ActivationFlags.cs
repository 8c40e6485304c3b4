/// <summary>
/// Enumeration holding a single flag value, ExtendedFlag, which is bit 10 (1024).
/// </summary>
internal enum ActivationFlags
{
	ExtendedFlag = 1024
}
