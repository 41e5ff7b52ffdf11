/*
 * Drives the boss-battle HUD. Init sets the boss icon, name and time label, resets GameManager's
 * battle clock to zero and clears its play flag. While that flag is set, Update advances the
 * shared clock each frame and calls UpdateInfo to redraw the boss HP bar and the remaining time.
 * Because the clock lives on GameManager, other code that reads mfBattleTime sees the same value.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVEUI : MonoBehaviour
{
	private UISprite mBossHPSprite;
	private FieldUI mFieldUI;
	
	public float mfBattleLimitTime;
	public bool mbExit;

	public void ClickEndBattleButton()
	{
		GameManager.Instance.ClearAllEnemey();
	}
	
	public void ClickPauseButton()
	{
		Time.timeScale = 0;
		GameManager.Instance.ShowPausePopup();
	}

	/// <summary>
	/// The play flag is left false here, so the clock does not run until the flag is set to true.
	/// </summary>
	public void Init(int iLevel, uint iBossCode, float fBattleLimitTime)
	{
		mFieldUI = MainRootUI.mFieldUIGObj.GetComponent<FieldUI>();		
		mfBattleLimitTime = fBattleLimitTime;
		mbExit = false;
		
		CharacterData lCharacterData = GameManager.Instance.mCharacterTable.Get(iBossCode);
		
		UITexture lIconTexture = transform.FindChild("BossIcon").GetComponent<UITexture>();
		// The boss icon texture is loaded from Resources by the character's prefab name.
		lIconTexture.mainTexture = Resources.Load<Texture>("UI/Sprite/Boss_Icon/" + lCharacterData.mPrefab);
		UILabel lNameLabel = transform.FindChild("BossNameLabel").GetComponent<UILabel>();
		lNameLabel.text = "Lv." + iLevel + " " + lCharacterData.mDisplayName;
		

		Macro.UILabel(gameObject, "TimeLabel", GameManager.GetTimeString2((int)mfBattleLimitTime, GameManager.TimeStringType.Colon));
		
		GameManager.Instance.mfBattleTime = 0;
		GameManager.Instance.mbBattlePlay = false;
	}

	public void UpdateInfo()
	{
		int lBossHPSum = 0;
		List<Character> lList = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);
		foreach (Character lCharacter in lList)
		{
			if (lCharacter.meCharType2 == CharType2.Boss)
			{
				lBossHPSum += lCharacter.miHP;
			}
		}
		// The fill is the summed HP of all Boss-type enemies divided by miBossMaxHP. For example,
		// two bosses at 300 and 200 with a maximum of 1000 give 0.5.
		mBossHPSprite.fillAmount = (float)lBossHPSum / (float)GameManager.Instance.miBossMaxHP;

		// One second is added before truncating to int, so the display counts down from the full
		// limit. With a limit of 60 and 0.4 s elapsed the value is 60.6, shown as 60.
		float lfLeftTime = mfBattleLimitTime - GameManager.Instance.mfBattleTime + 1;;
		Macro.UILabel(gameObject, "TimeLabel", GameManager.GetTimeString2((int)lfLeftTime, GameManager.TimeStringType.Colon));
	}

	public void PlayBattleStartAni()
	{
		GameManager.Instance.PlayeBattleStartAni(transform);
	}

	public void UpdateUI()
	{
		mBossHPSprite.fillAmount = 1;
	}	

	void Awake()
	{
		mBossHPSprite = transform.FindChild("BossHPSprite").GetComponent<UISprite>();
		
		GameManager.ShowHideTestUI(gameObject);
	}
	
	
	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameManager.Instance.mbBattlePlay)
		{
			// Once elapsed time passes the limit, the clock and the HUD stop updating here.
			if (GameManager.Instance.mfBattleTime <= mfBattleLimitTime)
			{
				GameManager.Instance.mfBattleTime += Time.deltaTime;
				UpdateInfo();
			}
		}
	}
}
