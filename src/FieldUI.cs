/*
 * Runs the on-screen layer over a battle field: camera drag input, the auto-skill and edit-deck
 * buttons, a per-frame refresh of the battle hero strip, a toggled pair of character status
 * panels, and a results panel that slides in and then flies its rewards to lobby widgets.
 * SetFieldWidth lays out the field and records the button list position, which SetFieldType reads
 * again for AutoField, so the width must be set first. ShowResult fills the reward labels with a
 * one-letter prefix and builds the drop grid in list order. RewardMoveTarget reads that prefix and
 * grid order to launch one flight coroutine per reward, and the first flight to land fires the
 * stored callback. ClearAllLobbyHUDUI fires any pending callback and destroys everything under the
 * lobby HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldUI : MonoBehaviour
{
    /// <summary>
    /// True between PressScreen and ReleaseScreen; while set and no stage dialogue is running,
    /// Update turns the mouse offset into camera rotation.
    /// </summary>
    private bool mbPressScreen = false;
    /// <summary>
    /// Mouse position at press time. Update measures the offset from this fixed point each frame,
    /// not from the previous frame, so the value it passes grows with the whole drag.
    /// </summary>
    private Vector3 mDragStartPos;

    private UISprite mBackSprite = null;
    private TweenAlpha mBackTweenAlpha = null;

    private UILabel mZoneLabel = null;

    private UIPanel mButtonListPanel = null;
    /// <summary>
    /// Local position of the button list inside the field, taken in SetFieldWidth. SetFieldType
    /// restores it for AutoField, so it stays at its default zero until SetFieldWidth has run.
    /// </summary>
    private Vector3 mButtonListPos;
    private TweenAlpha mButtonListTweenAlpha = null;

    private GameObject mAutoSkillButtonGObj = null;
    private GameObject mAutoSkillCheckSpriteGObj = null;
    private GameObject mEditDeckButtonGObj = null;

    private GameObject mBattleHeroListGObj = null;
    private UIGrid mBattleHeroGrid = null;
    private UIScrollView mBattleHeroScrollView = null;

    /// <summary>
    /// Parent for the flying reward items and arrival effects. Awake looks it up under "/UI Root",
    /// and ClearAllLobbyHUDUI destroys everything under it.
    /// </summary>
    public GameObject mLobbyHUDUIGObj = null;

    public delegate void GetRewardCallback();

    /// <summary>
    /// Callback stored by RewardMoveTarget. It is invoked once, either by the first reward flight
    /// to land or by ClearAllLobbyHUDUI if no flight has landed yet, and is then set to null.
    /// </summary>
    private GetRewardCallback mdeGetRewardCallback = null;
    /// <summary>
    /// Guards the callback so only the first of several concurrent reward coroutines calls it;
    /// RewardMoveTarget resets it to false.
    /// </summary>
    private bool mbCallGetRewardCallback = false;

    private GameObject mResultGObj = null;
    private TweenPosition mResultTweenPosition = null;

    /// <summary>
    /// Chooses which reward labels ShowResult fills and whether the PVP block is shown.
    /// </summary>
    public enum ResultType {
        AutoField = 1,
        Arena = 2, 
        DailyDungeon = 3,
        Expedition = 4,
    }
    /// <summary>
    /// Set to true by the result OK button and reset to false each time ShowResult slides the panel
    /// in, so other code can read it as "dismissed since last shown".
    /// </summary>
    public bool mbOKResult = false;

    /// <summary>
    /// Picks which lobby widget GetRewardTargetPos returns as a flight destination.
    /// </summary>
    private enum RewardTargetType {
        UserExp = 1,
        HeroExp = 2,
        Gold = 3,
        CampaignPoint = 4,
        Inventory = 5,
    }

    /// <summary>
    /// Whether the two status panels are shown; ClickSetInfoButton flips it and Update only
    /// refreshes the panels while it is true.
    /// </summary>
    private bool mbInfoActive = false;
    /// <summary>
    /// Countdown in seconds until the next status panel refresh, reloaded to 0.3 after each
    /// refresh.
    /// </summary>
    private float mfInfoUpdateTime = 0.0f;

    /// <summary>
    /// Index into GameManager.Instance.mBattleHeroList for the left status panel, wrapped by the
    /// Player1 arrow buttons.
    /// </summary>
    private int miPlayer1Index = 0;
    /// <summary>
    /// Index into the enemy character list for the right status panel. It wraps against the list
    /// size fetched at click time.
    /// </summary>
    private int miPlayer2Index = 0;

	// Use this for initialization
    void Awake()
    {
        // Back
        mBackSprite = transform.FindChild("BackSprite").GetComponent<UISprite>();
        // The back sprite's TweenAlpha is also read in OnFinishiedBackTweenAlpha to decide whether
        // hero controls come back.
        mBackTweenAlpha = transform.FindChild("BackSprite").GetComponent<TweenAlpha>();

        // Zone Label
        mZoneLabel = transform.FindChild("BackSprite/ZoneLabel").GetComponent<UILabel>();

        // Button List
        mButtonListPanel = transform.FindChild("ButtonList").GetComponent<UIPanel>();
        // Each FindChild path must exist in the prefab; a missing child makes these lookups throw
        // when they dereference the result.
        mButtonListTweenAlpha = transform.FindChild("ButtonList").GetComponent<TweenAlpha>();
        mAutoSkillButtonGObj = mButtonListPanel.transform.FindChild("AutoSkillButton").gameObject;
        mAutoSkillCheckSpriteGObj = mButtonListPanel.transform.FindChild("AutoSkillButton/CheckSprite").gameObject;
        mEditDeckButtonGObj = mButtonListPanel.transform.FindChild("EditDeckButton").gameObject;

        // BattleHeroList
        mBattleHeroListGObj = transform.FindChild("BattleHeroList").gameObject;
        mBattleHeroScrollView = transform.FindChild("BattleHeroList/ScrollView").GetComponent<UIScrollView>();
        mBattleHeroGrid = mBattleHeroScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();

        // Result
        mResultGObj = transform.FindChild("Result").gameObject;
        // Starts the result panel at y 600, the same y that ShowResult uses as its hidden end
        // point, so the first show slides down from there.
        mResultGObj.transform.localPosition = new Vector3(0.0f, 600.0f, 0.0f);
        mResultTweenPosition = transform.FindChild("Result").GetComponent<TweenPosition>();

        // Found by absolute path, so the scene must contain a root object named "UI Root" with a
        // LobbyHUDUI child before this Awake runs.
        mLobbyHUDUIGObj = GameObject.Find("/UI Root").transform.FindChild("LobbyHUDUI").gameObject;

        GameManager.ShowHideTestUI(gameObject);
    }

    public void SetFieldType(FieldType eFieldType)
    {
        // The field type is stored on the GameManager first because GetAutoSkill and
        // UpdateAutoSkillButton read it back from there.
        GameManager.Instance.meFieldType = eFieldType; 

        UpdateAutoSkillButton();

        if (GameManager.Instance.meFieldType == FieldType.AutoField)
        {
            // Restores the position computed in SetFieldWidth, which puts the button list 70 units
            // inside the field's right edge.
            mButtonListPanel.transform.localPosition = mButtonListPos;

            // The edit-deck button appears only once the "Guide_EditDeck" mission value equals 1;
            // any other value hides it.
            if (GameManager.Instance.GetMissionValue("Guide_EditDeck") == 1)
            {
                mEditDeckButtonGObj.SetActive(true);
            }
            else
            {
                mEditDeckButtonGObj.SetActive(false);
            }
        }
        else
        {
            Vector3 Pos = mButtonListPanel.transform.localPosition;
            // Other field types move the list to x = -SCREEN_WIDTH/2 - 70, outside the field's
            // left edge, and the edit-deck button is always hidden.
            Pos.x = -DEF.SCREEN_WIDTH / 2.0f - 70.0f;
            mButtonListPanel.transform.localPosition = Pos;
            mEditDeckButtonGObj.SetActive(false);
        }
    }

    public void ClickSetInfoButton()
    {
        // Toggles the flag, then shows or hides both status panels to match it.
        if (mbInfoActive)
        {
            mbInfoActive = false;
        }
        else
        {
            mbInfoActive = true;
        }

        Macro.SetActive(gameObject, "Player1Status", mbInfoActive);
        Macro.SetActive(gameObject, "Player2Status", mbInfoActive);

        // The labels are not filled here. Update refreshes them once this 0.3 second countdown
        // drops below zero, so freshly shown panels keep their old text until then.
        mfInfoUpdateTime = 0.3f;
    }

    public void PressScreen()
    {
        mbPressScreen = true;
        // Records the anchor for the cumulative drag offset that Update computes.
        mDragStartPos = Input.mousePosition;
        GameManager.Instance.StartDragRotateCamera();
    }

    public void ReleaseScreen()
    {
        mbPressScreen = false;
        GameManager.Instance.StopDragRotateCamera();
    }

    public bool GetAutoSkill()
    {
        // Arena always reports auto skill as on, whatever is stored in PlayerPrefs.
        if (GameManager.Instance.meFieldType == FieldType.Arena)
        {
            return true;
        }

        // The setting is saved per field type under a key such as "AutoField_AutoSkill"; a missing
        // key reads as 0, meaning off.
        if (PlayerPrefs.GetInt(GameManager.Instance.meFieldType.ToString() + "_AutoSkill", 0) == 1)
        {
            return true;
        }
        
        return false;
    }

    public void ToggleAutoSkill()
    {
        // Arena cannot be toggled, which matches GetAutoSkill always returning true there.
        if (GameManager.Instance.meFieldType == FieldType.Arena)
        {
            return;
        }

        // Writes the opposite of the current stored value, so repeated clicks alternate between 1
        // and 0.
        int iValue = 0;
        if (GetAutoSkill())
        {
            iValue = 0;
        }
        else
        {
            iValue = 1;
        }

        PlayerPrefs.SetInt(GameManager.Instance.meFieldType.ToString() + "_AutoSkill", iValue);

        bool bOn = iValue == 1 ? true : false;
        // Pushes the new state to the GameManager so running characters follow it, in addition to
        // saving it.
        GameManager.Instance.SetPlayerAutoSkill(bOn);
    }

    public void UpdateAutoSkillButton()
    {
        mAutoSkillCheckSpriteGObj.SetActive(GetAutoSkill());
    }

    public void ClickAutoSkillButton()
    {
        // Toggle first so the check sprite reflects the value just saved.
        ToggleAutoSkill();
        UpdateAutoSkillButton();
    }

    public void ClickEditDeckButton()
    {
        // SetDeck is passed as the completion callback, so the chosen deck comes back through it.
        GameManager.Instance.ShowEditDeckPopup(GameManager.Instance.mFieldBattleHeroDataList, DeckFilter.All, HeroDeckItemCellData.InfoType.Name, SetDeck);
    }

    public void UpdateStageLevel(StageData oStageData, int iFieldLevel)
    {
        // A null stage clears the zone label instead of keeping the previous zone name.
        if (oStageData != null)
        {
            Macro.UILabel(gameObject, "BackSprite/ZoneLabel", oStageData.mZoneName);
        }
        else
        {
            Macro.UILabel(gameObject, "BackSprite/ZoneLabel", string.Empty);
        }
    }

    public void SetDeck(List<CharacterData> BattleHeroDataList)
    {
        // Rebuilds the field hero data, clears the field battle flag and rebuilds the lobby hero
        // list before the server is told about the new deck.
        GameManager.Instance.MakeFieldBattleHeroDataList(BattleHeroDataList);
        GameManager.Instance.mbFieldBattle = false;
        MainRootUI.mLobbyUI.MakeHeroList();

        SendDeckSet oSendDeckSet = GameManager.Instance.MakeSendDectSetPacket(DeckType.FieldBattle, BattleHeroDataList);
        // Queues the deck-set packet, then opens a waiting popup tied to the same packet type.
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_SET, oSendDeckSet);
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_SET, null, null);
    }

    public void OnFinishiedBackTweenAlpha()
    {
        // Hero controls come back only when the finished fade ended at alpha 0; a fade to any
        // other alpha leaves them pushed back.
        if (mBackTweenAlpha.to == 0.0f)
        {
            EnableHeroSkill(true);
        }
    }

    public void BackTweenAlpha(float fFrom, float fTo)
    {
        // Hero controls are pushed back for the whole fade; OnFinishiedBackTweenAlpha decides
        // whether to restore them.
        EnableHeroSkill(false);

        mBackTweenAlpha.enabled = true;

        mBackTweenAlpha.from = fFrom;
        mBackTweenAlpha.to = fTo;
        // Rewinding before PlayForward makes the tween start at fFrom even if an earlier fade was
        // cut short.
        mBackTweenAlpha.ResetToBeginning();
        mBackTweenAlpha.PlayForward();
    }

    /// <summary>
    /// Lays out every part that depends on field width. The field's left edge sits at
    /// -DEF.SCREEN_WIDTH/2; items are either centred on the field or placed from its right edge.
    /// </summary>
    public void SetFieldWidth(int iWidth)
    {
        mBackSprite.width = iWidth;

        // iWidth / 2 is integer division, so an odd width such as 641 centres the label at 320.
        mZoneLabel.transform.localPosition = new Vector3(iWidth / 2, 0.0f, 0.0f);

        mBattleHeroListGObj.transform.localPosition = new Vector3(-DEF.SCREEN_WIDTH / 2 + iWidth / 2, -275, 0.0f);
        // The grid and scroll view are re-laid out after the move so the items and scroll bounds
        // match the new position.
        mBattleHeroGrid.Reposition();
        mBattleHeroScrollView.ResetPosition();
        
        Vector3 v3Pos = mResultGObj.transform.localPosition;
        // Only x changes, which keeps the result panel's current y (shown or hidden) and centres
        // it on the field.
        v3Pos.x = -DEF.SCREEN_WIDTH / 2 + iWidth / 2;
        mResultGObj.transform.localPosition = v3Pos;

        // Saved for SetFieldType. For example, with iWidth 640 the list x is -SCREEN_WIDTH/2 +
        // 570.
        mButtonListPos = mButtonListPanel.transform.localPosition;
        mButtonListPos.x = -DEF.SCREEN_WIDTH / 2.0f + iWidth - 70.0f;
        mButtonListPanel.transform.localPosition = mButtonListPos;
    }

    /// <summary>
    /// Changes only the draw depth of the button list and hero strip panels: depth 1 in front, -10
    /// behind.
    /// </summary>
    public void EnableHeroSkill(bool bEnable)
    {
        if (bEnable)
        {
            mButtonListPanel.depth = 1;
            mBattleHeroScrollView.GetComponent<UIPanel>().depth = 1;
        }
        else
        {
            mButtonListPanel.depth = -10;
            mBattleHeroScrollView.GetComponent<UIPanel>().depth = -10;
        }
    }

    public void MakeBattleHeroItemList(List<CharacterData> BattleHeroDataList)
    {
        GameObject BattleHeroItemGObj = Resources.Load<GameObject>("UI/Prefab/BattleHeroItem");

        // The strip is rebuilt only when the item count differs from the hero count; with the same
        // count the existing items are reused and only refilled by UpdateBattleHeroList.
        if (mBattleHeroGrid.transform.childCount != BattleHeroDataList.Count)
        {
            foreach (Transform Node in mBattleHeroGrid.transform)
            {
                DestroyObject(Node.gameObject);
            }

            // DestroyObject is deferred to the end of the frame, so the children are detached at
            // once to drop childCount to zero before the new items are added.
            mBattleHeroGrid.transform.DetachChildren();

            for (int i = 0; i < BattleHeroDataList.Count; i++)
            {
                GameObject NewBattleHeroItemGObj = Instantiate(BattleHeroItemGObj) as GameObject;
                // Items are parented with zero local position and unit scale; the Reposition call
                // below then lays out the grid.
                NewBattleHeroItemGObj.transform.parent = mBattleHeroGrid.transform;
                NewBattleHeroItemGObj.transform.localPosition = Vector3.zero;
                NewBattleHeroItemGObj.transform.localScale = Vector3.one;
            }
            mBattleHeroGrid.Reposition();
            mBattleHeroScrollView.ResetPosition();
        }
    }
    public void UpdateBattleHeroList()
    {
        // Runs every frame from Update. Grid children are filled in reverse, so with three heroes
        // hero 0 goes to child 2 and hero 2 to child 0; the grid must hold at least as many
        // children as the list.
        for (int i = 0; i < GameManager.Instance.mBattleHeroList.Count; i++)
        {
                Character oCharacter = GameManager.Instance.mBattleHeroList[i];
                // Unity's bool conversion skips null or destroyed characters, which leaves their
                // items showing old data.
                if (oCharacter)
                {
                    GameObject BattleHeroItemGObj = mBattleHeroGrid.transform.GetChild(GameManager.Instance.mBattleHeroList.Count - i - 1).gameObject;
                    GameObject HeroItemGObj = BattleHeroItemGObj.transform.FindChild("HeroItem").gameObject;
                    GameManager.Instance.SetHeroItemIcon(HeroItemGObj, oCharacter.mCharacterData);

                    Macro.UISprite(BattleHeroItemGObj, "StatTypeSprite", oCharacter.mCharacterData.GetStatTypeIconName(), false);
                    Macro.UILabel(BattleHeroItemGObj, "RankLabel", oCharacter.mCharacterData.miGrade.ToString());
                    Macro.UILabel(BattleHeroItemGObj, "LevelLabel", "Lv." + oCharacter.mCharacterData.miLevel);
                    Macro.UIProgressBar(BattleHeroItemGObj, "RechargeGauge", oCharacter.GetRechargeProgress());
                    // HP and SP fill ratios are float divisions, so 30 of 120 HP gives 0.25.
                    Macro.UIProgressBar(BattleHeroItemGObj, "HPGauge", (float)oCharacter.miHP / (float)oCharacter.miMaxHP);
                    Macro.UIProgressBar(BattleHeroItemGObj, "SPGauge", (float)oCharacter.miSP / (float)oCharacter.miMaxSP);
                    
                    BattleHeroItemUI oBattleHeroItemUI = BattleHeroItemGObj.GetComponent<BattleHeroItemUI>();
                    oBattleHeroItemUI.mFieldUI = this;
                    // Each item stores the hero's list index and a reference back to this UI.
                    oBattleHeroItemUI.miIndex = i;

                    TweenAlpha oReadySkillTweenAlpha = BattleHeroItemGObj.transform.FindChild("ReadySkill").GetComponent<TweenAlpha>();
                    // Only the tween endpoints are set here; with 'to' at 0 the ready-skill glow
                    // stays invisible even when the tween is playing.
                    if (oCharacter.IsAbleCastSPActiveSkill())
                    {
                        oReadySkillTweenAlpha.from = 0.0f;
                        oReadySkillTweenAlpha.to = 1.0f;
                    }
                    else
                    {
                        oReadySkillTweenAlpha.from = 0.0f;
                        oReadySkillTweenAlpha.to = 0.0f;
                    }
                }
        }
    }

    public void CastSkill(int iIndex)
    {
        // iIndex indexes GameManager.Instance.mBattleHeroList, the same list that
        // UpdateBattleHeroList stores as each item's miIndex.
        Character oCharacter = GameManager.Instance.mBattleHeroList[iIndex];

        if (oCharacter.mbDead == false)
        {
            if (oCharacter.IsAbleCastSPActiveSkill())
            {
                // A positive recharge skill time fires the recharge skill; otherwise the SP active
                // skill is cast. Dead heroes, and heroes that fail IsAbleCastSPActiveSkill, do
                // nothing.
                if (oCharacter.mfRechargeSkillTime > 0)
                {
                    oCharacter.FireRechargeSkill();
                }
                else
                {
                    oCharacter.CastSPActiveSkill();
                }
            }
        }
    }

    public void ClickResultOKButton()
    {
        mbOKResult = true;
    }

    public void ClickViewBattleReportButton()
    {
        GameManager.Instance.ShowBattleReport2Popup();
    }

    private void HideAllRewardLabel()
    {
        // Hides every child of the reward list so that ShowResult shows only the labels it fills.
        GameObject RewardListGObj = transform.FindChild("Result/RewardList").gameObject;

        foreach (Transform Node in RewardListGObj.transform)
        {
            Node.gameObject.SetActive(false);
        }
    }

    private void SetRewardLabel(int iIndex, string RewardStr)
    {
        GameObject RewardListGObj = transform.FindChild("Result/RewardList").gameObject;
        // iIndex is a child position, so the reward list must hold at least as many label children
        // as the highest index used (four for AutoField).
        UILabel RewardLabel = RewardListGObj.transform.GetChild(iIndex).GetComponent<UILabel>();
        RewardLabel.gameObject.SetActive(true);

        RewardLabel.text = RewardStr;
    }

    private bool IsDoingEvent()
    {
        // Returns true as soon as any event with a rate above 1 matches the current field type;
        // for AutoField the current difficulty must match too.
        foreach (EventData oEventData in GameManager.Instance.mEventTable.mEventDataList)
        {
            if (oEventData.miRate > 1)
            {
                if (GameManager.Instance.meFieldType == FieldType.AutoField)
                {
                    if (GameManager.Instance.meAutoFieldDifficult == AutoFieldDifficult.Normal)
                    {
                        if (oEventData.meType == EventData.Type.AutoFieldNormal)
                        {
                            return true;
                        }
                    }
                    if (GameManager.Instance.meAutoFieldDifficult == AutoFieldDifficult.Hard)
                    {
                        if (oEventData.meType == EventData.Type.AutoFieldHard)
                        {
                            return true;
                        }
                    }
                } 
                else
                {
                    if (GameManager.Instance.meFieldType == FieldType.Arena)
                    {
                        if (oEventData.meType == EventData.Type.Arena)
                        {
                            return true;
                        }
                    }
                    if (GameManager.Instance.meFieldType == FieldType.DailyDungeon)
                    {
                        if (oEventData.meType == EventData.Type.DailyDungeon)
                        {
                            return true;
                        }
                    }
                    if (GameManager.Instance.meFieldType == FieldType.Expedition)
                    {
                        if (oEventData.meType == EventData.Type.Expedition)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public void ShowResult(bool bShow, ResultType eResultType, string ResultStr)
    {
        GameObject ResultGObj = transform.FindChild("Result").gameObject;
        GameObject PVPGObj = ResultGObj.transform.FindChild("PVP").gameObject;

        if (IsDoingEvent())
        {
            // The event badge reflects whether a boosted-rate event matches the current field
            // type.
            Macro.SetActive(mResultGObj, "EventSprite", true);
        }
        else
        {
            Macro.SetActive(mResultGObj, "EventSprite", false);
        }

        if (eResultType == ResultType.AutoField)
        {
            PVPGObj.SetActive(false);
        }
        else if (eResultType == ResultType.Arena || eResultType == ResultType.DailyDungeon || eResultType == ResultType.Expedition)
        {
            PVPGObj.SetActive(true);
        }

        UILabel ResultLabel = ResultGObj.transform.FindChild("ResultLabel").GetComponent<UILabel>();
        ResultLabel.text = ResultStr;

        // 보상
        HideAllRewardLabel();

        // Each label begins with one letter that RewardMoveTarget later uses to choose a flight
        // target, so gold 150 becomes "G150"; the letters and slot order must stay in step with
        // that method.
        if (eResultType == ResultType.AutoField)
        {
            SetRewardLabel(0, "G" + GameManager.Instance.miBattleRewardGold);
            SetRewardLabel(1, "c" + GameManager.Instance.miBattleRewardCampaignPoint);
            SetRewardLabel(2, "U" + GameManager.Instance.miBattleRewardUserExp);
            SetRewardLabel(3, "H" + GameManager.Instance.miBattleRewardHeroExp);
        }
        else if (eResultType == ResultType.Arena)
        {
            SetRewardLabel(0, "H" + GameManager.Instance.miBattleRewardHeroExp);
            SetRewardLabel(1, "G" + GameManager.Instance.miBattleRewardGold);
        }
        else if (eResultType == ResultType.DailyDungeon)
        {
            SetRewardLabel(0, "G" + GameManager.Instance.miBattleRewardGold);
        }
        else if (eResultType == ResultType.Expedition)
        {
            SetRewardLabel(0, "G" + GameManager.Instance.miBattleRewardGold);
            SetRewardLabel(1, "e" + GameManager.Instance.miBattleRewardExpeditionCoin);
        }

        UIScrollView DropListScrollView = ResultGObj.transform.FindChild("DropItemList/ScrollView").GetComponent<UIScrollView>();
        UIGrid DropListGrid = DropListScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
        GameObject ItemGObj = Resources.Load<GameObject>("UI/Prefab/Item");

        // The drop grid is cleared the same way as the hero strip: deferred destroy, then detach,
        // so the new items start at child 0.
        foreach (Transform Node in DropListGrid.transform)
        {
            DestroyObject(Node.gameObject);
        }

        DropListGrid.transform.DetachChildren();

        // Items are added in mDropItemList order, and RewardMoveTarget relies on this when it
        // pairs child i with list entry i.
        foreach (Item oItem in GameManager.Instance.mDropItemList)
        {
            GameObject NewItemGObj = Instantiate(ItemGObj) as GameObject;
            NewItemGObj.transform.parent = DropListGrid.transform;
            NewItemGObj.transform.localPosition = Vector3.zero;
            NewItemGObj.transform.localScale = Vector3.one;

            GameManager.Instance.SetItemIcon(NewItemGObj, oItem, GameManager.SetItemIconEnableType.Enable, 1.0f);
        }
        
        DropListGrid.Reposition();
        DropListScrollView.ResetPosition();

        mResultTweenPosition.enabled = true;
        // The current x, set by SetFieldWidth, is kept; only y moves, from 600 to 0 to show and
        // from 0 to 600 to hide.
        Vector3 v3Pos = mResultGObj.transform.localPosition;

        if (bShow)
        {
            mResultTweenPosition.from = new Vector3(v3Pos.x, 600.0f, 0.0f);
            mResultTweenPosition.to = new Vector3(v3Pos.x, 0.0f, 0.0f);

            // Clearing the OK flag on show means a press left over from an earlier result does not
            // carry into this one.
            mbOKResult = false;
        }
        else
        {
            mResultTweenPosition.from = new Vector3(v3Pos.x, 0.0f, 0.0f);
            mResultTweenPosition.to = new Vector3(v3Pos.x, 600.0f, 0.0f);
        }
        // Rewinding before playing makes the slide start from its 'from' end even if an earlier
        // slide was interrupted.
        mResultTweenPosition.ResetToBeginning();
        mResultTweenPosition.PlayForward();
    }

    private Vector3 GetRewardTargetPos(RewardTargetType eRewardTargetType)
    {
        GameObject TargetGObj = null;

        if (eRewardTargetType == RewardTargetType.UserExp)
        {
            TargetGObj = MainRootUI.mLobbyUIGObj.transform.FindChild("Top/UserLevelButton").gameObject;
        }
        else if (eRewardTargetType == RewardTargetType.HeroExp)
        {
            TargetGObj = MainRootUI.mLobbyUIGObj.transform.FindChild("HeroMenu/Exp/ExpLabel").gameObject;
        }
        else if (eRewardTargetType == RewardTargetType.Gold)
        {
            TargetGObj = MainRootUI.mResourceUIGObj.transform.FindChild("Gold/GoldLabel").gameObject;
        }
        else if (eRewardTargetType == RewardTargetType.CampaignPoint)
        {
            // When the game menu is collapsed, the target falls back to the menu root because the
            // campaign button is not shown.
            if (MainRootUI.mLobbyUI.mbGameMenuShow)
            {
                TargetGObj = MainRootUI.mLobbyUIGObj.transform.FindChild("HeroMenu/GameMenu/GameMenuList/ScrollView/Grid/CampaignButton").gameObject;
            }
            else
            {
                TargetGObj = MainRootUI.mLobbyUIGObj.transform.FindChild("HeroMenu/GameMenu").gameObject;
            }
        }
        else if (eRewardTargetType == RewardTargetType.Inventory)
        {
            // The inventory target likewise falls back to the system menu root when that menu is
            // collapsed.
            if (MainRootUI.mLobbyUI.mbSysMenuShow)
            {
                TargetGObj = MainRootUI.mLobbyUIGObj.transform.FindChild("SysMenu/SysMenuList/ScrollView/Grid/InventoryButton").gameObject;
            }
            else
            {
                TargetGObj = MainRootUI.mLobbyUIGObj.transform.FindChild("SysMenu").gameObject;
            }
        }

        // Converts the chosen widget's transform into the UI-root space that the flying items use
        // for their local positions.
        return (GameManager.GetUIRootPos(TargetGObj.transform));
    }

    private IEnumerator RewardMoveTargetCoroutine(Vector3 StartPos, Vector3 TargetPos, Item RewardItem, string RewardStr)
    {
        // Each reward gets its own instance under the lobby HUD, so it stays visible while the
        // result panel itself moves away.
        GameObject FieldRewardItemGObj = Instantiate(Resources.Load<GameObject>("UI/Prefab/FieldRewardItem")) as GameObject;
        FieldRewardItemGObj.transform.parent = mLobbyHUDUIGObj.transform;
        FieldRewardItemGObj.transform.localScale = Vector3.one;
        FieldRewardItemGObj.transform.localPosition = StartPos;

        if (RewardItem != null)
        {
            // Drop items show their icon texture; plain reward labels pass null and show only
            // their text.
            Macro.UITexture(FieldRewardItemGObj, "Item", "UI/Sprite/Item/" + RewardItem.mItemData.mIcon);
        }
        Macro.UILabel(FieldRewardItemGObj, "TextLabel", RewardStr);

        TweenCurve oTweenCurve = FieldRewardItemGObj.GetComponent<TweenCurve>();

        // 목표물까지 날아간다.
        Vector3 DirVector = TargetPos - StartPos;
        float fDistance = DirVector.magnitude;
        DirVector.Normalize();
        // Position follows a straight line scaled by the curve value: from (0,0) to (300,400) the
        // distance is 500, so a value of 0.5 places the item at (150,200).
        oTweenCurve.Play(0.0f, 0.0f, 1.0f, 1.0f);
        while (oTweenCurve.mbPlay)
        {
            float fValue = oTweenCurve.GetValue();
            FieldRewardItemGObj.transform.localPosition = StartPos + DirVector * (fDistance * fValue);
            yield return null;
        }
        // After the curve ends, the item snaps exactly to the target, whatever the curve's final
        // value was.
        FieldRewardItemGObj.transform.localPosition = StartPos + DirVector * fDistance;

        // 효과 생성 보상 증가
        GameObject AddEffectGObj = Instantiate(Resources.Load<GameObject>("Effect/AddEffect")) as GameObject;
        AddEffectGObj.transform.parent = mLobbyHUDUIGObj.transform;
        AddEffectGObj.transform.localScale = Vector3.one;
        AddEffectGObj.transform.localPosition = FieldRewardItemGObj.transform.localPosition;

        // Only the first coroutine to arrive calls the callback and clears it, so the caller hears
        // once per RewardMoveTarget batch however many rewards fly.
        if (mbCallGetRewardCallback == false)
        {
            mbCallGetRewardCallback = true;
            mdeGetRewardCallback();
            mdeGetRewardCallback = null;
        }

        UILabel oUILabel = FieldRewardItemGObj.transform.FindChild("TextLabel").GetComponent<UILabel>();
        UITexture oUITextrue = FieldRewardItemGObj.transform.FindChild("Item").GetComponent<UITexture>();
        // The second curve run drives alpha on the label and texture together, and both are forced
        // to 0 when it ends.
        oTweenCurve.Play(0.0f, 1.0f, 0.0f, 1.0f);
        while (oTweenCurve.mbPlay)
        {
            oUILabel.alpha = oTweenCurve.GetValue();
            oUITextrue.alpha = oTweenCurve.GetValue();
            yield return null;
        }
        oUILabel.alpha = 0.0f;
        oUITextrue.alpha = 0.0f;

        yield return new WaitForSeconds(1.0f);

        // The item is removed one second after fading. The arrival effect is not removed here;
        // ClearAllLobbyHUDUI clears everything under the HUD.
        DestroyObject(FieldRewardItemGObj);
    }

    public void RewardMoveTarget(GetRewardCallback deGetRewardCallback)
    {
        // Resetting the flag arms the callback for this batch of flights.
        mdeGetRewardCallback = deGetRewardCallback;
        mbCallGetRewardCallback = false;

        GameObject RewardListGObj = transform.FindChild("Result/RewardList").gameObject;

        for (int i = 0; i < RewardListGObj.transform.childCount; i++)
        {
            UILabel RewardLabel = RewardListGObj.transform.GetChild(i).GetComponent<UILabel>();
            // Only labels that ShowResult activated are flown; the inactive ones are empty slots.
            if (RewardLabel.gameObject.activeSelf)
            {
                Vector3 RewardUILabelStartPos = GameManager.GetUIRootPos(RewardLabel.transform);
                Vector3 RewardUILabelTargetPos = Vector3.zero;
                
                // The prefix letter picks the target. Any other first letter keeps Vector3.zero as
                // the target.
                if (RewardLabel.text[0] == 'U')
                {
                    RewardUILabelTargetPos = GetRewardTargetPos(RewardTargetType.UserExp);
                }
                else if (RewardLabel.text[0] == 'H')
                {
                    RewardUILabelTargetPos = GetRewardTargetPos(RewardTargetType.HeroExp);
                }
                else if (RewardLabel.text[0] == 'G')
                {
                    RewardUILabelTargetPos = GetRewardTargetPos(RewardTargetType.Gold);
                }
                else if (RewardLabel.text[0] == 'c')
                {
                    RewardUILabelTargetPos = GetRewardTargetPos(RewardTargetType.CampaignPoint);
                }
                
                // A label whose amount starts with '0', such as "G0", does not fly, so zero
                // rewards get no animation. If no flight starts at all, the callback waits for
                // ClearAllLobbyHUDUI.
                if (RewardLabel.text[1] != '0')
                {
                    StartCoroutine(RewardMoveTargetCoroutine(RewardUILabelStartPos, RewardUILabelTargetPos, null, RewardLabel.text));
                }
            }
        }

        GameObject DropItemListGrid = mResultGObj.transform.FindChild("DropItemList/ScrollView/Grid").gameObject;

        for (int i = 0; i < GameManager.Instance.mDropItemList.Count; i++)
        {
            // Assumes the drop grid still holds the children that ShowResult built from this same
            // list, in the same order.
            GameObject NewItemGObj = DropItemListGrid.transform.GetChild(i).gameObject;
            Item oItem = GameManager.Instance.mDropItemList[i];

            Vector3 DropUILabelStartPos = GameManager.GetUIRootPos(NewItemGObj.transform);
            Vector3 DropUILabelTargetPos = GetRewardTargetPos(RewardTargetType.Inventory);

            StartCoroutine(RewardMoveTargetCoroutine(DropUILabelStartPos, DropUILabelTargetPos, oItem, string.Empty));
        }


        // The labels are hidden only after the loop, because the loop decides what to fly by
        // checking which labels are active; the coroutines already hold their own text copies.
        HideAllRewardLabel();
    }

    public void ClearAllLobbyHUDUI()
    {
        // A callback that no flight has consumed yet is invoked here, so the caller is always
        // notified before the HUD is cleared.
        if (mdeGetRewardCallback != null)
        {
            mdeGetRewardCallback();
            mdeGetRewardCallback = null;
        }

        foreach (Transform Node in mLobbyHUDUIGObj.transform)
        {
            DestroyObject(Node.gameObject);
        }

        // Detaching after the deferred destroys empties the HUD's child list at once rather than
        // at the end of the frame.
        mLobbyHUDUIGObj.transform.DetachChildren();
    }

    public void ClickPlayer1StatusLeftButton()
    {
        miPlayer1Index--;
        if (miPlayer1Index < 0)
        {
            // Stepping left from 0 wraps to the last hero; with 3 heroes the index goes 0 to 2. An
            // empty list gives -1, which UpdatePlayerStatus's range check skips.
            miPlayer1Index = GameManager.Instance.mBattleHeroList.Count - 1;
        }
    }
    public void ClickPlayer1StatusRightButton()
    {
        miPlayer1Index++;
        if (miPlayer1Index > GameManager.Instance.mBattleHeroList.Count - 1)
        {
            miPlayer1Index = 0;
        }
    }
    public void ClickPlayer2StatusLeftButton()
    {
        // The enemy list is fetched again on each click because its size can change during battle.
        List<Character> Player2Characters = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);

        miPlayer2Index--;
        if (miPlayer2Index < 0)
        {
            miPlayer2Index = Player2Characters.Count - 1;
        }
    }
    public void ClickPlayer2StatusRightButton()
    {
        List<Character> Player2Characters = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);

        miPlayer2Index++;
        if (miPlayer2Index > Player2Characters.Count - 1)
        {
            miPlayer2Index = 0;
        }
    }

    private void UpdateStatusLabel(UILabel StatusLabel, Character oCharacter)
    {
        // Rebuilds the whole text from scratch. The [RRGGBB] and [-] markers are NGUI colour tags
        // around the stat names and bonus values.
        StatusLabel.text = string.Empty;
        StatusLabel.text += oCharacter.mCharacterData.mDisplayName + "\n";
        // Each stat line shows the base value, then two status-effect totals in green, one from
        // the true query and one from the false query.
        StatusLabel.text += "[FF9F3A]힘 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miSTR, oCharacter.GetStatusEffectTotalAddStatus(StatusType.STR, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.STR, false));
        StatusLabel.text += "[FF9F3A]민첩 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miAGI, oCharacter.GetStatusEffectTotalAddStatus(StatusType.AGI, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.AGI, false));
        StatusLabel.text += "[FF9F3A]지능 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miINT, oCharacter.GetStatusEffectTotalAddStatus(StatusType.INT, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.INT, false));
        StatusLabel.text += "[FF9F3A]체력 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miVIT, oCharacter.GetStatusEffectTotalAddStatus(StatusType.VIT, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.VIT, false));
        StatusLabel.text += "\n";
        StatusLabel.text += "[FF9F3A]생명 : [-]" + string.Format("{0}/{1}([00FF00]{2},{3}[-])\n", oCharacter.miHP, oCharacter.miMaxHP, oCharacter.GetStatusEffectTotalAddStatus(StatusType.MAXHP, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.MAXHP, false));
        StatusLabel.text += "[FF9F3A]물리공격 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miPATK, oCharacter.GetStatusEffectTotalAddStatus(StatusType.PATK, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.PATK, false));
        StatusLabel.text += "[FF9F3A]마법공격 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miMATK, oCharacter.GetStatusEffectTotalAddStatus(StatusType.MATK, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.MATK, false));
        StatusLabel.text += "[FF9F3A]물리방어 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miPDEF, oCharacter.GetStatusEffectTotalAddStatus(StatusType.PDEF, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.PDEF, false));
        StatusLabel.text += "[FF9F3A]마법방어 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miMDEF, oCharacter.GetStatusEffectTotalAddStatus(StatusType.MDEF, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.MDEF, false));
        StatusLabel.text += "[FF9F3A]치명타 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miCRI, oCharacter.GetStatusEffectTotalAddStatus(StatusType.CRI, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.CRI, false));
        StatusLabel.text += "[FF9F3A]치명타회피 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miACRI, oCharacter.GetStatusEffectTotalAddStatus(StatusType.ACRI, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.ACRI, false));
        StatusLabel.text += "[FF9F3A]생명회복 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miHPRegen, oCharacter.GetStatusEffectTotalAddStatus(StatusType.HPRG, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.HPRG, false));
        StatusLabel.text += "[FF9F3A]기력회복 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miSPRegen, oCharacter.GetStatusEffectTotalAddStatus(StatusType.SPRG, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.SPRG, false));
        StatusLabel.text += "[FF9F3A]생명흡입 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miHPSteal, oCharacter.GetStatusEffectTotalAddStatus(StatusType.HPST, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.HPST, false));
        StatusLabel.text += "[FF9F3A]기력절감 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miReduceSPCost, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSPC, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSPC, false));
        // Accuracy and dodge are divided by 100.0 for display, so a stored 9550 shows as 95.5; the
        // other stats print as stored.
        StatusLabel.text += "[FF9F3A]정확도 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miAccuracy / 100.0, oCharacter.GetStatusEffectTotalAddStatus(StatusType.ACC, true) / 100.0, oCharacter.GetStatusEffectTotalAddStatus(StatusType.ACC, false) / 100.0);
        StatusLabel.text += "[FF9F3A]회피 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miDodge / 100.0, oCharacter.GetStatusEffectTotalAddStatus(StatusType.DG, true) / 100.0, oCharacter.GetStatusEffectTotalAddStatus(StatusType.DG, false) / 100.0);
        StatusLabel.text += "[FF9F3A]방패막기 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miShieldBlock, oCharacter.GetStatusEffectTotalAddStatus(StatusType.SBLK, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.SBLK, false));
        StatusLabel.text += "[FF9F3A]무기막기 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miWeaponBlock, oCharacter.GetStatusEffectTotalAddStatus(StatusType.WBLK, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.WBLK, false));
        StatusLabel.text += "[FF9F3A]물리관통 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miPPenetration, oCharacter.GetStatusEffectTotalAddStatus(StatusType.PPEN, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.PPEN, false));
        StatusLabel.text += "[FF9F3A]마법방어무시 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miIgnoreMDEF, oCharacter.GetStatusEffectTotalAddStatus(StatusType.IMDEF, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.IMDEF, false));
        StatusLabel.text += "[FF9F3A]스턴저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistStun, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSTN, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSTN, false));
        StatusLabel.text += "[FF9F3A]침묵저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistSilence, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSLC, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSLC, false));
        StatusLabel.text += "[FF9F3A]수면저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistSleep, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSLP, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RSLP, false));
        StatusLabel.text += "[FF9F3A]석화저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistPetrify, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RPTF, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RPTF, false));
        StatusLabel.text += "[FF9F3A]빙결저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistFreeze, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RFRZ, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RFRZ, false));
        StatusLabel.text += "[FF9F3A]매혹저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistMindControl, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RMC, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RMC, false));
        StatusLabel.text += "[FF9F3A]띄우기저항 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miResistAirbone, oCharacter.GetStatusEffectTotalAddStatus(StatusType.RAB, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.RAB, false));
        StatusLabel.text += "[FF9F3A]치유향상 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miImproveHealing, oCharacter.GetStatusEffectTotalAddStatus(StatusType.IHEAL, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.IHEAL, false));
        StatusLabel.text += "[FF9F3A]추가스킬레벨 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miUpgradeSkillLevel, oCharacter.GetStatusEffectTotalAddStatus(StatusType.USL, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.USL, false));
        StatusLabel.text += "[FF9F3A]데미지반사 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.miDamageReflection, oCharacter.GetStatusEffectTotalAddStatus(StatusType.DR, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.DR, false));
        StatusLabel.text += "[FF9F3A]공격거리 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.mfATKRange, oCharacter.GetStatusEffectTotalAddStatus(StatusType.ATKR, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.ATKR, false));
        StatusLabel.text += "[FF9F3A]공격간격 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.mfATKInterval, oCharacter.GetStatusEffectTotalAddStatus(StatusType.ATKI, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.ATKI, false));
        StatusLabel.text += "[FF9F3A]공격속도 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.mfAniSpeed, oCharacter.GetStatusEffectTotalAddStatus(StatusType.ANIS, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.ANIS, false));
        StatusLabel.text += "[FF9F3A]이동속도 : [-]" + string.Format("{0}([00FF00]{1},{2}[-])\n", oCharacter.mfMoveSpeed, oCharacter.GetStatusEffectTotalAddStatus(StatusType.MOVS, true), oCharacter.GetStatusEffectTotalAddStatus(StatusType.MOVS, false));
        StatusLabel.text += "\n";
        // Growth values are divided by 100 and shown with two decimals, so 125 shows as 1.25.
        StatusLabel.text += "[EE5532]힘 증가량 : [-]" + string.Format("{0:F2}\n", oCharacter.mCharacterData.miSTRG / 100.0f);
        StatusLabel.text += "[EE5532]민첩 증가량 : [-]" + string.Format("{0:F2}\n", oCharacter.mCharacterData.miAGIG / 100.0f);
        StatusLabel.text += "[EE5532]지능 증가량 : [-]" + string.Format("{0:F2}\n", oCharacter.mCharacterData.miINTG / 100.0f);
        StatusLabel.text += "[EE5532]체력 증가량 : [-]" + string.Format("{0:F2}\n", oCharacter.mCharacterData.miVITG / 100.0f);
        StatusLabel.text += "[EE5532]치명타 증가량 : [-]" + string.Format("{0:F2}\n", oCharacter.mCharacterData.miCRIG / 100.0f);
        StatusLabel.text += "[EE5532]치명타회피 증가량 : [-]" + string.Format("{0:F2}\n", oCharacter.mCharacterData.miACRIG / 100.0f);
    }

    public void UpdatePlayerStatus()
    {
        UILabel Player1StatusLabel = transform.FindChild("Player1Status/ScrollView/StatusLabel").GetComponent<UILabel>();
        // The index is checked against the current list size, since the list can shrink between
        // clicks; when it is out of range the panel keeps its previous text.
        if (miPlayer1Index >= 0 && miPlayer1Index < GameManager.Instance.mBattleHeroList.Count)
        {
            Character Player1Character = GameManager.Instance.mBattleHeroList[miPlayer1Index];
            UpdateStatusLabel(Player1StatusLabel, Player1Character);
        }

        List<Character> Player2Characters = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);
        UILabel Player2StatusLabel = transform.FindChild("Player2Status/ScrollView/StatusLabel").GetComponent<UILabel>();
        // Same range check for the enemy side, against the enemy list fetched just above.
        if (miPlayer2Index >= 0 && miPlayer2Index < Player2Characters.Count)
        {
            Character Player2Character = Player2Characters[miPlayer2Index];
            UpdateStatusLabel(Player2StatusLabel, Player2Character);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Camera drag is ignored while a stage dialogue runs, but the hero strip and status panels
        // keep updating.
        if (GameManager.Instance.mbStageDialogue == false)
        {
            if (mbPressScreen)
            {
                // Yaw uses half the horizontal offset and pitch a third of the vertical, both
                // scaled by DEF.SCREEN_WIDTH / Screen.width. With equal widths, a 100-pixel drag
                // right gives a yaw of 50.
                float fAddYaw = ((float)(Input.mousePosition.x - mDragStartPos.x) / 2.0f) * ((float)DEF.SCREEN_WIDTH / Screen.width);
                float fAddPitch = ((float)(Input.mousePosition.y - mDragStartPos.y) / 3.0f) * ((float)DEF.SCREEN_WIDTH / Screen.width);

                GameManager.Instance.DragRotateCamera(fAddPitch, fAddYaw);
            }
        }

        // The hero strip is refilled every frame, so the gauges and the ready-skill state track
        // the characters live.
        UpdateBattleHeroList();

        if (mbInfoActive)
        {
            mfInfoUpdateTime -= GameManager.GetDeltaTime();
            if (mfInfoUpdateTime < 0.0f)
            {
                // Refreshes the status panels about every 0.3 seconds of GameManager delta time
                // instead of every frame.
                UpdatePlayerStatus();
                mfInfoUpdateTime = 0.3f;
            }
        }
    }
}
