/// <summary>
/// Six ordered validation steps, First = 0 through Sixth = 5, passed to ValidationHandler.
/// </summary>
internal enum ValidationStep
{
	First,
	Second,
	Third,
	Fourth,
	Fifth,
	Sixth
}
