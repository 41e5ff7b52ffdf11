/*
 * Popup that reports the result of a hero enhance or evolution. Awake caches the Main child. Show
 * reparents the popup under UI Root, fills Main through UpdateUpgradeData and hides it. Update
 * then reveals Main once the given delay has passed, counting unscaled time, so the delay still
 * elapses when Time.timeScale is zero. Closing is handed to GameManager.HideHeroUpgradePopup.
 */
using UnityEngine;

//--------------------------------------------------------------------------------------------------------
public class HeroUpgradePopupUI : PopupUI {

	/// <summary>
	/// Values start at 1; Enhance fills the Enhance group and Evolve fills the Evolve group.
	/// </summary>
	public enum Type {
		Enhance = 1,	// 강화
		Evolve,			// 진화
	};

	GameObject mMainGObj;
	/// <summary>
	/// Seconds that Main stays hidden after Show; mfTime counts up from zero toward it.
	/// </summary>
	float mfShowDelayTime;
	float mfTime;
	
	//--------------------------------------------------------------------------------------------------------
	void UpdateUpgradeData(Type eType, CharacterData oCharacterData) {
		// Fills the level line, the title and one of the two result groups while Main is still
		// inactive; this relies on Awake having cached mMainGObj.
		Macro.UILabel(mMainGObj, "HeroBackSprite/TextLabel", "Lv."+oCharacterData.miLevel+" "+oCharacterData.mDisplayName);
		
		if ( eType == Type.Enhance ) {
			Macro.UILabel(mMainGObj, "TitleSprite/TextLabel", LM.GetDic("영웅 강화"));
			Macro.SetActive(mMainGObj, "Enhance", true);
			Macro.SetActive(mMainGObj, "Evolve", false);
			
			UILabel StatLabel01 = mMainGObj.transform.FindChild("Enhance/Stat01Label").GetComponent<UILabel>();
			UILabel StatLabel02 = mMainGObj.transform.FindChild("Enhance/Stat02Label").GetComponent<UILabel>();
			
			StatusBuf oStatusBuf = new StatusBuf(45);
			oStatusBuf.Init();
			
			// Reads the table row one below the current enhance level, so a hero now at enhance 3
			// uses row 2. It sums the status of every item listed there and skips codes that have
			// no item entry.
			CharacterEnhanceData CharacterEnhanceData = GameManager.Instance.mCharacterEnhanceTable.Get(oCharacterData.miCode,oCharacterData.miEnhance-1);
			for(int i=0 ; i<CharacterEnhanceData.miaEquipItemCode.Length ; ++i) {
				ItemData oData = GameManager.Instance.mItemTable.Get(CharacterEnhanceData.miaEquipItemCode[i]);
				if ( oData != null ) oStatusBuf.Add(oData.mSB,0);
			}
			
			StatLabel01.text = "";
			StatLabel02.text = "";
			
			string[] sa = Character.GetStatusInfoStringList(oStatusBuf);
			// Stat lines alternate between the two labels, with even indices on the left and odd
			// ones on the right. A newline goes only between entries, and each line gets a green
			// up-arrow in NGUI color markup.
			for(int i=0 ; i<sa.Length ; ++i) {
				UILabel Label = null;
				if ( i % 2 == 0 ) Label = StatLabel01;
				else Label = StatLabel02;
				if ( Label.text != "" ) Label.text += "\n";
				Label.text += sa[i]+" [00aa00]▲[-]";
			}
			
			// Cleared first so no earlier message remains; if several skills open at this enhance
			// level, the last one in maSkillData wins.
			Macro.UILabel(mMainGObj, "Enhance/SkillOpenLabel", "");
			foreach ( SkillData oSkillData in oCharacterData.maSkillData ) {
				if ( oSkillData != null ) {
					if ( oSkillData.miOpenEnhance == oCharacterData.miEnhance )
						Macro.UILabel(mMainGObj, "Enhance/SkillOpenLabel", oSkillData.mName+" "+LM.GetDic("스킬이 오픈 되었습니다."));
				}
			}
		}
		else if ( eType == Type.Evolve ) {
			Macro.UILabel(mMainGObj, "TitleSprite/TextLabel", LM.GetDic("영웅 진화"));
			Macro.SetActive(mMainGObj, "Enhance", false);
			Macro.SetActive(mMainGObj, "Evolve", true);
			
			// Each stat row shows the growth value at the previous grade and at the current grade,
			// divided by 100 with two decimals, so 250 prints as 2.50.
			GameObject Stat = mMainGObj.transform.FindChild("Evolve/STRG").gameObject;
			Macro.UILabel(Stat, "TextLabel", LM.GetDic("힘")+"\n"+LM.GetDic("증가량"));
			Macro.UILabel(Stat, "PreStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.STRG, oCharacterData.miGrade-1)/100f));
			Macro.UILabel(Stat, "CurStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.STRG, oCharacterData.miGrade)/100f));
			
			Stat = mMainGObj.transform.FindChild("Evolve/AGIG").gameObject;
			Macro.UILabel(Stat, "TextLabel", LM.GetDic("민첩")+"\n"+LM.GetDic("증가량"));
			Macro.UILabel(Stat, "PreStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.AGIG, oCharacterData.miGrade-1)/100f));
			Macro.UILabel(Stat, "CurStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.AGIG, oCharacterData.miGrade)/100f));
			
			Stat = mMainGObj.transform.FindChild("Evolve/INTG").gameObject;
			Macro.UILabel(Stat, "TextLabel", LM.GetDic("지력")+"\n"+LM.GetDic("증가량"));
			Macro.UILabel(Stat, "PreStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.INTG, oCharacterData.miGrade-1)/100f));
			Macro.UILabel(Stat, "CurStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.INTG, oCharacterData.miGrade)/100f));
			
			Stat = mMainGObj.transform.FindChild("Evolve/VITG").gameObject;
			Macro.UILabel(Stat, "TextLabel", LM.GetDic("체력")+"\n"+LM.GetDic("증가량"));
			Macro.UILabel(Stat, "PreStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.VITG, oCharacterData.miGrade-1)/100f));
			Macro.UILabel(Stat, "CurStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.VITG, oCharacterData.miGrade)/100f));
			
			Stat = mMainGObj.transform.FindChild("Evolve/CRIG").gameObject;
			Macro.UILabel(Stat, "TextLabel", LM.GetDic("치명타")+"\n"+LM.GetDic("증가량"));
			Macro.UILabel(Stat, "PreStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.CRIG, oCharacterData.miGrade-1)/100f));
			Macro.UILabel(Stat, "CurStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.CRIG, oCharacterData.miGrade)/100f));
			
			Stat = mMainGObj.transform.FindChild("Evolve/ACRIG").gameObject;
			Macro.UILabel(Stat, "TextLabel", LM.GetDic("치명타 회피")+"\n"+LM.GetDic("증가량"));
			Macro.UILabel(Stat, "PreStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.ACRIG, oCharacterData.miGrade-1)/100f));
			Macro.UILabel(Stat, "CurStatLabel", string.Format("{0:F2}",oCharacterData.GetGrowthValue(StatusType.ACRIG, oCharacterData.miGrade)/100f));
		}
	}
	
	//--------------------------------------------------------------------------------------------------------
	public void Show(Type eType, CharacterData oCharacterData, float fShowDelayTime) {
		// Placed at the origin with unit scale under the root UI object, so the popup is laid out
		// in root space wherever it was created.
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		mfShowDelayTime = fShowDelayTime;
		
		UpdateUpgradeData(eType, oCharacterData);
		
		// Every Show hides Main and resets the timer, so calling Show again restarts the delay.
		mMainGObj.SetActive(false);
		
		mfTime = 0;
	}
	
	//--------------------------------------------------------------------------------------------------------
	// Use this for initialization
	void Awake () {
		mMainGObj = transform.FindChild("Main").gameObject;
	}
	
	//--------------------------------------------------------------------------------------------------------
	// Use this for initialization
	void Start () {
	}
	
	//--------------------------------------------------------------------------------------------------------
	// Update is called once per frame
	void Update () {
		mfTime += Time.unscaledDeltaTime;
		// With a delay of 0 or less, Main appears on the first Update after Show.
		if ( mfTime > mfShowDelayTime ) {
			mMainGObj.SetActive(true);
		}
	}
	
	//--------------------------------------------------------------------------------------------------------
	public void ClickCloseButton() {
		GameManager.Instance.HideHeroUpgradePopup();
	}

}
