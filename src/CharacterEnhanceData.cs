/// <summary>
/// Equipment set needed at one enhance tier of one character; GetMaxEquipLevel returns the highest
/// item equip level among its slot codes.
/// </summary>
public class CharacterEnhanceData {
	public uint miCode = 0;
	public int miEnhance = 0;
	public uint[] miaEquipItemCode = new uint[CharacterData.MAX_EQUIP_COUNT];

	public int GetMaxEquipLevel()
	{
		int iMaxEquipLevel = 0;
		for(int i = 0; i < miaEquipItemCode.Length; i++)
		{
			ItemData CurEquipData = GameManager.Instance.mItemTable.Get(miaEquipItemCode[i]);
			if(CurEquipData.miEquipLevel > iMaxEquipLevel)
				iMaxEquipLevel = CurEquipData.miEquipLevel;
		}
		return iMaxEquipLevel;
	}
}
