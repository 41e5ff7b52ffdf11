/// <summary>
/// Hearts cost for one grade, read from an evolve table row.
/// </summary>
public class CharacterEvolveData {
	public int miGrade = 0;
	public int miEvolveHeartsCount = 0;
}
