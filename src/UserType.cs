/// <summary>
/// Whose deck a DECK_GET reply carries; the values are the DeckType the deck was requested with.
/// </summary>
public enum UserType
{
	Player				= (int)DeckType.FieldBattle,
	ArenaPlayer			= (int)DeckType.ArenaDefence,
	ArenaMyPlayer		= (int)DeckType.ArenaAttack,
	ExpeditionMyPlayer	= (int)DeckType.Expedition,
}
