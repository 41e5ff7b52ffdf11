/*
 * Lets the player edit options in a private clone of GameManager's option data, so nothing stored
 * changes until OK is pressed. Show makes a fresh clone and calls UpdateOption to copy it into the
 * toggles and sliders. Click handlers then change the clone, except that BGM volume and mute are
 * sent to SoundManager straight away so they can be heard. OK copies the clone back, saves it and
 * applies it, while close and the back key hide the popup without copying. Awake caches every
 * widget by child path, and Show must run before any handler reads the clone.
 */
using UnityEngine;

public class OptionPopupUI : PopupUI
{
	/// <summary>
	/// Working copy of the options. It stays null until Show clones it, and only ClickOKButton
	/// writes it back to GameManager.
	/// </summary>
	private OptionData mOptionData;

	/// <summary>
	/// Parallel arrays of three entries built in Awake, where index 0 is normal, 1 is graphic and 2
	/// is sound; SelectTab assumes both arrays have the same length.
	/// </summary>
	private GameObject[] maTabButtonGObj;
	private GameObject[] maTabGObj;
	
	private GameObject mNKoreanButtonGObj;
	private GameObject mNEnglishButtonGObj;
	private GameObject mNFPRechargeNotiButtonGObj;
	private GameObject mNShopReloadNotiButtonGObj;
	
	
	private GameObject mGLowFrameButtonGObj;
	private GameObject mGMiddleFrameButtonGObj;
	private GameObject mGHighFrameButtonGObj;
	private GameObject mGRealTimeShadowButtonGObj;

	private UISlider mSBGMSlider;
	private GameObject mSBGMMuteButtonGObj;
	private UISlider mSEffectWaveSlider;
	private GameObject mSEffectWaveMuteButtonGObj;

	
	/// <summary>
	/// Does not copy the working copy back, so edits made in this session are not stored;
	/// SetOptionValue is still called before the popup hides.
	/// </summary>
	public void ClickCloseButton()
	{
		GameManager.Instance.SetOptionValue();
		GameManager.Instance.HideOptionPopup();
	}
	
	/// <summary>
	/// Resets the working copy to its defaults and redraws the widgets from it. It then pushes the
	/// default BGM volume and mute to SoundManager so the reset can be heard, but nothing is stored
	/// until OK.
	/// </summary>
	public void ClickInitButton()
	{
		mOptionData.Init();
		UpdateOption();
		SoundManager.Instance.ChanageBGMVolume(mOptionData.mfBGMVolume);
		SoundManager.Instance.SetBGMMute(mOptionData.mbBGMMute);
	}
	
	/// <summary>
	/// The order matters. The stored data is overwritten from the working copy and saved first,
	/// then SetOptionValue applies it, and the lobby text is refreshed so a language change shows
	/// at once.
	/// </summary>
	public void ClickOKButton()
	{
		GameManager.Instance.mOptionData.SetData(mOptionData);
		GameManager.Instance.mOptionData.SavePlayerPrefs();
		GameManager.Instance.SetOptionValue();
		MainRootUI.mLobbyUI.SetLanguageUI();
		GameManager.Instance.HideOptionPopup();
	}

	// Tab Click
	public void ClickNormalTabButton()
	{
		// The tab indices here match the order of the arrays filled in Awake.
		SelectTab(0);
	}
	
	public void ClickGraphicTabButton()
	{
		SelectTab(1);
	}	
	
	public void ClickSoundTabButton()
	{
		SelectTab(2);
	}	

	// click normal 
	public void ClickNKoreanButton()
	{
		// Changes only the working copy; the language takes effect through ClickOKButton.
		mOptionData.meLanguageType = LanguageType.Korean;
	}
	
	public void ClickNEnglishButton()
	{
		mOptionData.meLanguageType = LanguageType.English;
	}

	public void ClickNFPRechargeNotiButton()
	{
		// Each click inverts the flag in the working copy.
		if (mOptionData.mbFPRechargeNotification)
		{
			mOptionData.mbFPRechargeNotification = false;
		}
		else
		{
			mOptionData.mbFPRechargeNotification = true;
		}
	}	

	public void ClickNShopReloadNotiButton()
	{
		if (mOptionData.mbShopReloadNotification)
		{
			mOptionData.mbShopReloadNotification = false;
		}
		else
		{
			mOptionData.mbShopReloadNotification = true;
		}
	}	

	/// <summary>
	/// Opens the notice popup with a null argument; no option data is involved.
	/// </summary>
	public void ClickNNoticeButton()
	{
		GameManager.Instance.ShowNoticePopup(null);
	}
	
	// click graphic 
	public void ClickGLowFrameButton()
	{
		mOptionData.meFrameRateType = OptionData.FrameRateType.Low;
	}
	
	public void ClickGMiddleFrameButton()
	{
		mOptionData.meFrameRateType = OptionData.FrameRateType.Middle;
	}
	
	public void ClickGHighFrameButton()
	{
		mOptionData.meFrameRateType = OptionData.FrameRateType.High;
	}
	
	public void ClickGRealTimeShadowButton()
	{
		if (mOptionData.mbRealTimeShadow)
		{
			mOptionData.mbRealTimeShadow = false;
		}
		else
		{
			mOptionData.mbRealTimeShadow = true;
		}
	}	
	
	// sound click
	public void ClickSBGMLowButton()
	{
		// Moves the slider down by a tenth, and ChangeVolume then reads the slider rather than the
		// option data. The NGUI slider clamps its value to 0..1, so 0.05 minus 0.1 ends at 0.
		mSBGMSlider.value -= 0.1f;
		ChangeVolume();
	}

	public void ClickSBGMHighButton()
	{
		mSBGMSlider.value += 0.1f;
		ChangeVolume();
	}	

	public void OnSBGMSliderChange()
	{
		ChangeVolume();
	}

	/// <summary>
	/// ChangeVolume runs after the flip so SoundManager receives the new mute state at once.
	/// </summary>
	public void ClickSBGMMuteButton()
	{
		if (mOptionData.mbBGMMute)
		{
			mOptionData.mbBGMMute = false;
		}
		else
		{
			mOptionData.mbBGMMute = true;
		}	
		ChangeVolume();
	}		

	public void ClickSEffectWaveLowButton()
	{
		mSEffectWaveSlider.value -= 0.1f;
		ChangeVolume();
	}
	public void ClickSEffectWaveHighButton()
	{
		mSEffectWaveSlider.value += 0.1f;
		ChangeVolume();
	}	
	public void OnSEffectWaveSliderChange()
	{
		ChangeVolume();
	}	
	/// <summary>
	/// ChangeVolume sends only the BGM settings to SoundManager, so this flag is just stored in the
	/// working copy.
	/// </summary>
	public void ClickSEffectWaveMuteButton()
	{
		if (mOptionData.mbEffectWaveMute)
		{
			mOptionData.mbEffectWaveMute = false;
		}
		else
		{
			mOptionData.mbEffectWaveMute = true;
		}	
		ChangeVolume();
	}
	
	/// <summary>
	/// Copies both slider values into the working copy. Only the BGM volume and mute are pushed to
	/// SoundManager here; the effect values are only stored.
	/// </summary>
	private void ChangeVolume()
	{
		mOptionData.mfBGMVolume = mSBGMSlider.value;
		mOptionData.mfEffectWaveVolume = mSEffectWaveSlider.value;
		SoundManager.Instance.ChanageBGMVolume(mOptionData.mfBGMVolume);
		SoundManager.Instance.SetBGMMute(mOptionData.mbBGMMute);		
	}
	
	/// <summary>
	/// Gives the chosen tab button the selected sprite and shows only its panel. For example,
	/// SelectTab(1) activates GraphicTab and hides NormalTab and SoundTab, while an index outside
	/// 0..2 hides all three panels.
	/// </summary>
	private void SelectTab(int iIndex)
	{
		for (int i = 0; i < maTabGObj.Length; i++)
		{
			if (i == iIndex)
			{
				maTabButtonGObj[i].GetComponent<UISprite>().spriteName = "Tab_Sel";
				maTabGObj[i].SetActive(true);
			}
			else
			{
				maTabButtonGObj[i].GetComponent<UISprite>().spriteName = "Tab_Nor";
				maTabGObj[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Each exclusive group is first cleared to false, then one toggle is set from the data. A
	/// language or frame-rate value that matches none of the cases therefore leaves its whole group
	/// unset.
	/// </summary>
	public void UpdateOption()
	{
		mNKoreanButtonGObj.GetComponent<UIToggle>().Set(false);
		mNEnglishButtonGObj.GetComponent<UIToggle>().Set(false);
		
		if (mOptionData.meLanguageType == LanguageType.Korean)
		{
			mNKoreanButtonGObj.GetComponent<UIToggle>().Set(true);
		}
		else if (mOptionData.meLanguageType == LanguageType.English)
		{
			mNEnglishButtonGObj.GetComponent<UIToggle>().Set(true);
		}
		
		mNFPRechargeNotiButtonGObj.GetComponent<UIToggle>().Set(mOptionData.mbFPRechargeNotification);
		mNShopReloadNotiButtonGObj.GetComponent<UIToggle>().Set(mOptionData.mbShopReloadNotification);
		
		
		mGLowFrameButtonGObj.GetComponent<UIToggle>().Set(false);
		mGMiddleFrameButtonGObj.GetComponent<UIToggle>().Set(false);
		mGHighFrameButtonGObj.GetComponent<UIToggle>().Set(false);

		if (mOptionData.meFrameRateType == OptionData.FrameRateType.Low)
		{
			mGLowFrameButtonGObj.GetComponent<UIToggle>().Set(true);
		}
		else if (mOptionData.meFrameRateType == OptionData.FrameRateType.Middle)
		{
			mGMiddleFrameButtonGObj.GetComponent<UIToggle>().Set(true);
		}
		else if (mOptionData.meFrameRateType == OptionData.FrameRateType.High)
		{
			mGHighFrameButtonGObj.GetComponent<UIToggle>().Set(true);
		}
		mGRealTimeShadowButtonGObj.GetComponent<UIToggle>().Set(mOptionData.mbRealTimeShadow);

		
		// Sliders are set from the stored volumes, while mute toggles follow the flags.
		mSBGMSlider.value = mOptionData.mfBGMVolume;
		mSBGMMuteButtonGObj.GetComponent<UIToggle>().Set(mOptionData.mbBGMMute);
		mSEffectWaveSlider.value = mOptionData.mfEffectWaveVolume;
		mSEffectWaveMuteButtonGObj.GetComponent<UIToggle>().Set(mOptionData.mbEffectWaveMute);
	}
	

	/// <summary>
	/// Reparents the popup under the scene's UI Root at the origin with unit scale. It then takes a
	/// fresh clone, so edits from an earlier closed session are dropped.
	/// </summary>
	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;	
		
		mOptionData = GameManager.Instance.mOptionData.Clone();
		UpdateOption();
	}
	
	/// <summary>
	/// A renamed child makes a lookup return null, and reading .gameObject or calling GetComponent
	/// on it then throws. The popup opens on the normal tab.
	/// </summary>
	void Awake()
	{
		maTabButtonGObj = new GameObject[3];
		maTabButtonGObj[0] = transform.FindChild("TabButtonList/NormalTabButton").gameObject;
		maTabButtonGObj[1] = transform.FindChild("TabButtonList/GraphicTabButton").gameObject;
		maTabButtonGObj[2] = transform.FindChild("TabButtonList/SoundTabButton").gameObject;
		
		maTabGObj = new GameObject[3];		
		maTabGObj[0] = transform.FindChild("NormalTab").gameObject;
		maTabGObj[1] = transform.FindChild("GraphicTab").gameObject;
		maTabGObj[2] = transform.FindChild("SoundTab").gameObject;
		
		mNKoreanButtonGObj = transform.Find("NormalTab/KoreanButton").gameObject;
		mNEnglishButtonGObj = transform.Find("NormalTab/EnglishButton").gameObject;
		mNFPRechargeNotiButtonGObj = transform.Find("NormalTab/FPRechargeNotiButton").gameObject;
		mNShopReloadNotiButtonGObj = transform.Find("NormalTab/ShopReloadNotiButton").gameObject;
		
		mGLowFrameButtonGObj = transform.Find("GraphicTab/LowFrameButton").gameObject;
		mGMiddleFrameButtonGObj = transform.Find("GraphicTab/MiddleFrameButton").gameObject;
		mGHighFrameButtonGObj = transform.Find("GraphicTab/HighFrameButton").gameObject;
		mGRealTimeShadowButtonGObj = transform.Find("GraphicTab/RealTimeShadowButton").gameObject;
		
		mSBGMSlider = transform.Find("SoundTab/BGMSlider/Slider").GetComponent<UISlider>();
		mSBGMMuteButtonGObj = transform.Find("SoundTab/BGMMuteButton").gameObject;
		mSEffectWaveSlider = transform.Find("SoundTab/EffectWaveSlider/Slider").GetComponent<UISlider>();
		mSEffectWaveMuteButtonGObj  = transform.Find("SoundTab/EffectWaveMuteButton").gameObject;
		
		SelectTab(0);
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{ 
		// The back key acts as close and discards any unsaved edits.
		if (GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
}
