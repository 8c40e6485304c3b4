/// <summary>
/// Delegate taking a context and a ValidationStep and returning a bool verdict.
/// </summary>
internal delegate bool ValidationHandler(KJ2052_6e3db context, ValidationStep step);
