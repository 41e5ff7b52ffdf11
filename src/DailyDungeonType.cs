/// <summary>
/// The daily dungeon decks, Gold1 to Exp3, numbered as DeckType.DailyDungeon1 to DailyDungeon6.
/// </summary>
public enum DailyDungeonType
{
	Gold1	= (int)DeckType.DailyDungeon1,
	Exp3	= (int)DeckType.DailyDungeon6,
}
