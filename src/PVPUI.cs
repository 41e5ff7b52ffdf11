/*
 * Drives the two-player battle HUD. Init labels each side with a level computed from experience
 * and the user id, resets GameManager's shared battle clock and clears its play flag. While the
 * flag is set, Update advances the clock each frame and UpdateInfo redraws both HP bars and the
 * countdown. UpdateUI fills both bars completely before any battle updates arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPUI : MonoBehaviour
{
	private UserData mPlayer1UserData;
	private UISprite mPlayer1HPSprite;
	
	private UserData mPlayer2UserData;
	private UISprite mPlayer2HPSprite;
	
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
	/// The play flag is left false, so counting starts only when the flag is set to true.
	/// </summary>
	public void Init(UserData Player1UserData, UserData Player2UserData, float fBattleLimitTime)
	{
		mFieldUI = MainRootUI.mFieldUIGObj.GetComponent<FieldUI>();		
		
		mPlayer1UserData = Player1UserData;
		mPlayer2UserData = Player2UserData;

		mfBattleLimitTime = fBattleLimitTime;		
		mbExit = false;
		

		Macro.UILabel(gameObject, "Player1UserIdLabel", "Lv." + GameManager.Instance.mLevelTable.GetUserLevel(mPlayer1UserData.miExp) + " " + mPlayer1UserData.mUserId);
		Macro.UILabel(gameObject, "Player2UserIdLabel", "Lv." + GameManager.Instance.mLevelTable.GetUserLevel(mPlayer2UserData.miExp) + " " + mPlayer2UserData.mUserId);
		Macro.UILabel(gameObject, "TimeLabel", GameManager.GetTimeString2((int)mfBattleLimitTime, GameManager.TimeStringType.Colon));
		
		GameManager.Instance.mfBattleTime = 0;
		GameManager.Instance.mbBattlePlay = false;
	}

	public void UpdateInfo()
	{
		int lPlayer1HPSum = 0;
		List<Character> lList = GameManager.Instance.GetCharacterList(CharType.Player, CharListType.All);
		foreach (Character lCharacter in lList)
		{
			// Only characters whose mfAliveLimitTime is -1 count, so units with a lifetime limit
			// add nothing to the bar.
			if (lCharacter.mfAliveLimitTime == -1)
			{
				lPlayer1HPSum += lCharacter.miHP;
			}
		}
		// Player-side HP over miPlayerMaxHP, so 450 of 900 fills half the bar.
		mPlayer1HPSprite.fillAmount = (float)lPlayer1HPSum / (float)GameManager.Instance.miPlayerMaxHP;;
		

		int lPlayer2HPSum = 0;
		lList = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);
		foreach (Character lCharacter in lList)
		{
			if (lCharacter.mfAliveLimitTime == -1)
			{
				lPlayer2HPSum += lCharacter.miHP;
			}
		}		
		// The enemy side is measured the same way, against miEnemyMaxHP.
		mPlayer2HPSprite.fillAmount = (float)lPlayer2HPSum / (float)GameManager.Instance.miEnemyMaxHP;;
		
		// One is added before truncation. With a limit of 30 and 1.7 s elapsed the value is 30.3,
		// shown as 30.
		float lfLeftTime = mfBattleLimitTime - GameManager.Instance.mfBattleTime + 1;
		Macro.UILabel(gameObject, "TimeLabel", GameManager.GetTimeString2((int)lfLeftTime, GameManager.TimeStringType.Colon));		
	}
	
	public void PlayBattleStartAni()
	{
		GameManager.Instance.PlayeBattleStartAni(transform);
	}
	
	public void UpdateUI()
	{
		mPlayer1HPSprite.fillAmount = 1;
		mPlayer2HPSprite.fillAmount = 1;
	}
	
	void Awake()
	{
		mPlayer1HPSprite = transform.FindChild("Player1HPSprite").GetComponent<UISprite>();
		mPlayer2HPSprite = transform.FindChild("Player2HPSprite").GetComponent<UISprite>();
		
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
			// Updates stop once elapsed time exceeds the limit.
			if (GameManager.Instance.mfBattleTime <= mfBattleLimitTime)
			{
				GameManager.Instance.mfBattleTime += Time.deltaTime;
				UpdateInfo();
			}
		}
	}
}
