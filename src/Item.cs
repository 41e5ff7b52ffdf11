/*
 * Holds one inventory item: its packed code, grade, enhance level and count, plus its table data.
 * Enhancement questions are answered by looking up the grade in GameManager.mItemEnhanceTable.
 */
using UnityEngine;

public class Item
{
    public uint miCode;
    public ItemData mItemData;

    public int miGrade;
    public int miEnhance;

    int _miCount;
    /// <summary>
    /// The count is stored through GameManager.Shuffle and read back with Unshuffle. Only this
    /// property should touch _miCount, and += goes through both.
    /// </summary>
    public int miCount
    {
        get {
            return GameManager.Unshuffle(_miCount);
        }

        set { _miCount = GameManager.Shuffle(value); }
    }

    public bool mbEquipable;

    public static int MAX_ENHANCE_GRADE = 5;

    
    public Item()
    {
        miGrade = 1;
        miEnhance = 0;
        miCount = 1;
        mbEquipable = false;
    }

    /// <summary>
    /// The packed code holds the grade above 100000000, the enhance level in the middle digits and
    /// the item id in the low four digits. Example: 312340007 gives grade 3, enhance 1234 and
    /// miCode 300000007. The rebuilt miCode leaves out the enhance digits, so the table key ignores
    /// enhancement.
    /// </summary>
    public Item(uint iCode, int iEnhance, int iCount)
    {
        mbEquipable = false;

        uint iDivideItemCode = (iCode / 100000000);

        miGrade = (int)iDivideItemCode;
        miEnhance = (int)((iCode - (iDivideItemCode * 100000000))/10000);
        miCount = iCount;
        miCode = (uint)(miGrade * 100000000) + (iCode % 10000);
        mItemData = GameManager.Instance.mItemTable.Get(miCode);

        // Passing -1 keeps the enhance level decoded from the code.
        if(iEnhance != -1)
        {
            miEnhance = iEnhance; //서버에서 보내준 강화도로 세팅        
        }        
    }

    public int GetStatusValue(StatusType eStatusType)
    {
        int iEquipStatusValue = mItemData.mSB.GetInt((int)eStatusType);

        // Integer percent bonus, truncated: a base of 45 at a rate of 10 gives 45 + 450/100 = 49.
        return iEquipStatusValue + ((iEquipStatusValue * GetEnhanceRate()) / 100);
    }

    public static string GetItemTypeString(ItemType eItemType)
    {
        string sItemTypeString = string.Empty;

        if (eItemType == ItemType.All)
        {
            sItemTypeString = LM.GetDic("전체");
        }
        else if (eItemType == ItemType.None)
        {
            sItemTypeString = LM.GetDic("없음");
        }
        else if (eItemType == ItemType.Equipment)
        {
            sItemTypeString = LM.GetDic("장비");
        }
        else if (eItemType == ItemType.Material1)
        {
            sItemTypeString = LM.GetDic("조합 재료");
        }
        else if (eItemType == ItemType.Material2)
        {
            sItemTypeString = LM.GetDic("장비 조각");
        }
        else if (eItemType == ItemType.EnhanceStone)
        {
            sItemTypeString = LM.GetDic("강화석");
        }
        else if (eItemType == ItemType.ExpPotion)
        {
            sItemTypeString = LM.GetDic("경험치 물약");
        }
        else if (eItemType == ItemType.Hearts)
        {
            sItemTypeString = LM.GetDic("하츠");
        }

        // Types not listed here return an empty string.
        return sItemTypeString;
    }

    public int GetEnhanceGrade()
    {       
        ItemEnhanceData oItemEnhanceData = GameManager.Instance.mItemEnhanceTable.GetByGrade(miGrade);

        return oItemEnhanceData.GetEnhanceGrade(miEnhance);
    }

    public int GetEnhanceRate()
    {
        ItemEnhanceData oItemEnhanceData = GameManager.Instance.mItemEnhanceTable.GetByGrade(miGrade);

        return oItemEnhanceData.GetEnhanceRate(miEnhance);
    }

    public bool IsEnhaneItem()
    {
        ItemEnhanceData oItemEnhanceData = GameManager.Instance.mItemEnhanceTable.GetByGrade(miGrade);

        // An item counts as enhanceable when its grade allows a maximum enhance above 0.
        if(oItemEnhanceData.miMaxEnhance > 0)       
        {
            return true;
        }

        return false;
    }

    public bool IsMaxEnhance()
    {
        ItemEnhanceData oItemEnhanceData = GameManager.Instance.mItemEnhanceTable.GetByGrade(miGrade);

        return oItemEnhanceData.IsMaxEnhance(miEnhance);
    }
}
