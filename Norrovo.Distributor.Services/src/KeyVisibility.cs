/// <summary>
/// Marks a key as public or private; Public has value 0.
/// </summary>
internal enum KeyVisibility
{
	Public,
	Private
}
