/// <summary>
/// Generated code for TypesCdb.cs
/// </summary>

public enum DialogueType
{
	/// <summary>
	/// Values are fixed integers, so stored numbers keep their meaning if entries are reordered.
	/// </summary>
	STARTER_DIALOGUE = 0,
	LOOP_DIALOGUE = 1,
	ENDING_GOOD_DIALOGUE = 2,
	ENDING_BAD_DIALOGUE = 3,
	NONE = 4,
}
