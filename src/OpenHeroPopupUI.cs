/*
 * Presents a newly opened hero. Show hides the HUD, resource, field and lobby UI, fills in the
 * name and rank, and places the loaded character model at the popup's hero point. ClickOKButton,
 * also reached by the back key, undoes this, refreshes the lobby hero animator and then runs the
 * optional callback.
 */
using UnityEngine;

public class OpenHeroPopupUI : PopupUI
{
	public delegate void OKCallback();

	private GameObject mHeroGObj;
	private OKCallback mdeOKCallback = null;

	public void ClickOKButton()
	{
		DestroyObject(mHeroGObj);
		GameManager.Instance.HideOpenHeroPopup();
		MainRootUI.mHUDUIGObj.SetActive(true);
		MainRootUI.mResourceUIGObj.SetActive(true);
		MainRootUI.mFieldUIGObj.SetActive(true);
		MainRootUI.mLobbyUIGObj.SetActive(true);
		MainRootUI.mLobbyUI.UpdateHeroGObjAnimator();

		if(mdeOKCallback != null)
		{
			mdeOKCallback();
		}
	}

	public void Show(CharacterData oCharacterData, OKCallback deOKCallback)
	{
		transform.parent = GameObject.Find("/UI Root").transform;

		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		MainRootUI.mHUDUIGObj.SetActive(false);
		MainRootUI.mResourceUIGObj.SetActive(false);
		MainRootUI.mFieldUIGObj.SetActive(false);
		MainRootUI.mLobbyUIGObj.SetActive(false);
		MainRootUI.mFieldUI.ClearAllLobbyHUDUI();

		mdeOKCallback = deOKCallback;

		Macro.UILabel(gameObject, "NameLabel", oCharacterData.mDisplayName);
		UISprite oOpenGradeSprite = transform.FindChild("Rank").GetComponent<UISprite>();
		// The rank sprite grows 60 units per grade, so grade 3 gives a width of 180.
		oOpenGradeSprite.width = (60 * oCharacterData.miOpenGrade);

		mHeroGObj = GameManager.Instance.LoadUICharacter(oCharacterData.miCode);

		Transform oHeroPoint = transform.FindChild("HeroInfoCircle");
		GameManager.SetLayerMask(oHeroPoint, LayerMask.NameToLayer("NGUIObj"));
		mHeroGObj.transform.position = oHeroPoint.position;
		mHeroGObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		// Weight 0 on layer 0 and full weight on layer 1 leave layer 1's animation in control.
		mHeroGObj.GetComponent<Animator>().SetLayerWeight(0, 0f);
		mHeroGObj.GetComponent<Animator>().SetLayerWeight(1, 1f);
	}

	void Start()
	{
	}

	void Update()
	{
		if (GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickOKButton();
		}
	}
}
