/// <summary>
/// Yes/no values kept as ints in the user notes (False = 0, True = 1).
/// </summary>
public enum TrueFalse
{
	False,
	True
}
