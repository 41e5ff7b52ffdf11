/// <summary>
/// How USER_DECK_INFO names the user whose deck is asked for: by user index (0).
/// </summary>
public enum USER_DECK_INFO_TYPE
{
	UDIT_BY_INDEX,
}
