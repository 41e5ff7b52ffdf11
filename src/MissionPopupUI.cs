/*
 * Drives the mission popup, which has a list of visible mission groups and, for the selected
 * group, the missions the player's level has unlocked. Show sets the daily cubic mission's state
 * from the shop timer, builds the group rows, labels them, then fills the mission list through
 * SetCurMissionGroup. Every group change rebuilds the mission list: one row is created per
 * unlocked mission, then AddMission fills the rows in three passes, with claimable missions first,
 * in-progress ones next and claimed ones last. Claiming applies the reward locally, queues a
 * packet and redraws both lists when the waiting popup ends. Move buttons close the popup and open
 * the matching lobby screen or shop.
 */
using UnityEngine;

public class MissionPopupUI : PopupUI
{
    /// <summary>
    /// MissionMove compares its index against these values, so their order fixes which index opens
    /// which screen.
    /// </summary>
    private enum DailyMissionMove
    {
        DailyCubic = 0,
        AutoField,
        CampaignNormal,
        CampaignHard,
        Arena,
        DailyDungeon,
        Expedition,
        SkillLevelUp,
        ItemEnhance,
        BuyGold,
        OpenTreasureBox,
        ViewAds
    }

    /// <summary>
    /// Selects which AddMission pass runs. Each unlocked mission matches exactly one: Reward when
    /// its value equals the target and it is unclaimed, Doing when the value differs from the
    /// target, Complete when it equals the target and is claimed.
    /// </summary>
    public enum AddMissionType
    {
        Reward = 1,
        Doing = 2,
        Complete = 3
    }

    private GameObject mMissionGroupItemPrefab;
    private GameObject mMissionItemPrefab;
    private GameObject mMissionGroupListScrollViewGObj;
    private GameObject mMissionGroupListGridGObj;
    private GameObject mMissionListScrollViewGObj;
    private GameObject mMissionListGridGObj;
    /// <summary>
    /// Table index of the shown group, not its position among visible groups. It is never reset
    /// here, so it carries over between Show calls, and it decides whether move buttons appear.
    /// </summary>
    private int miCurMissionGroupIndex;
    /// <summary>
    /// Group whose package list AddMission and MissionReward index into. It is set by
    /// SetCurMissionGroup, so a group must be shown before any reward is claimed.
    /// </summary>
    private MissionGroupData mCurMissionGroupData;

    public void ClickCloseButton()
    {
        MainRootUI.mLobbyUI.MakeHeroList();
        GameManager.Instance.HideMissionPopup();
    }

    /// <summary>
    /// The popup is hidden first for every index, and then the matching branch opens its screen.
    /// </summary>
    public void MissionMove(int iIndex)
    {
        GameManager.Instance.HideMissionPopup();

        // Daily cubic
        if (iIndex == (int)DailyMissionMove.DailyCubic)
        {
            // The daily cubic entry opens the cubic shop only while mbGetDailyCubic is false;
            // otherwise the call only closes the popup.
            if (GameManager.Instance.mbGetDailyCubic == false)
            {
                GameManager.Instance.ShowShopPopup(ShopData.CUBICSHOP_CODE);
            }
        }
        // Field
        if (iIndex == (int)DailyMissionMove.AutoField)
        {
        }
        // Campaign Normal
        if (iIndex == (int)DailyMissionMove.CampaignNormal)
        {
            // The difficulty is stored in PlayerPrefs under Campaign.CurDifficult (1 for normal, 2
            // for hard) before the campaign button handler is called.
            PlayerPrefs.SetInt("Campaign.CurDifficult", 1);
            MainRootUI.mLobbyUI.ClickCampaignButton();
        }
        // Campaign Hard
        if (iIndex == (int)DailyMissionMove.CampaignHard)
        {
            PlayerPrefs.SetInt("Campaign.CurDifficult", 2);
            MainRootUI.mLobbyUI.ClickCampaignButton();
        }
        // Arena
        if (iIndex == (int)DailyMissionMove.Arena)
        {
            MainRootUI.mLobbyUI.ClickArenaButton();
        }
        // Daily Dungeon
        if (iIndex == (int)DailyMissionMove.DailyDungeon)
        {
            MainRootUI.mLobbyUI.ClickDailyDungeonButton();
        }
        // Expedition
        if (iIndex == (int)DailyMissionMove.Expedition)
        {
            MainRootUI.mLobbyUI.ClickExpeditionButton();
        }
        // SkillLevelUp
        if (iIndex == (int)DailyMissionMove.SkillLevelUp)
        {
            // Both hero entries open the hero menu on hero 0 with the skill or the equip tab, then
            // refresh the hero animator.
            MainRootUI.mLobbyUI.ShowHideHeroMenu(true);
            MainRootUI.mLobbyUI.ManageHero(0, LobbyUI.HeroManageTab.Skill);
            MainRootUI.mLobbyUI.UpdateHeroGObjAnimator();
        }
        // ItemEnhance
        if (iIndex == (int)DailyMissionMove.ItemEnhance)
        {
            MainRootUI.mLobbyUI.ShowHideHeroMenu(true);
            MainRootUI.mLobbyUI.ManageHero(0, LobbyUI.HeroManageTab.Equip);
            MainRootUI.mLobbyUI.UpdateHeroGObjAnimator();
        }
        // Buy Gold
        if (iIndex == (int)DailyMissionMove.BuyGold)
        {
            GameManager.Instance.ShowShopPopup(ShopData.GOLDSHOP_CODE);
        }

        // OpenTreasureBox
        if (iIndex == (int)DailyMissionMove.OpenTreasureBox)
        {
            GameManager.Instance.ShowTreasureBoxPopup();
        }

        // ViewAds
        if (iIndex == (int)DailyMissionMove.ViewAds)
        {
        }
    }

    /// <summary>
    /// Waiting-popup callback after a reward packet. It refreshes the group marks, since a group
    /// may now report complete, and rebuilds the current group's rows with the new claim states.
    /// </summary>
    private void EndMissionReward()
    {
        UpdateMissionGroupList();
        SetCurMissionGroup(miCurMissionGroupIndex);
    }

    /// <summary>
    /// iIndex is a position in the current group's package list, the value AddMission stores in
    /// each row's MissionItemUI.miIndex. The mission is marked claimed and its rewards are applied
    /// locally before the packet is sent; the lists redraw only when the waiting popup ends.
    /// </summary>
    public void MissionReward(int iIndex)
    {
        MissionPackageData missionPackageData = mCurMissionGroupData.mMisssionPackageDataList[iIndex];
        MissionData missionData = missionPackageData.GetCurMissionData();
        missionData.mbReward = true;

        // Daily cubic
        if (missionData.miCode == MissionData.DAILY_CUBIC_GET)
        {
            // The daily cubic mission is handled on its own path. It clears mbGetDailyCubic,
            // grants its cubic amount and sends the daily cubic packet with no body instead of the
            // generic reward packet.
            GameManager.Instance.mbGetDailyCubic = false;
            GameManager.Instance.AddCubic((int)missionData.miRewardCubic);
            NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DAILYCUBIC_GET, null);
            GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DAILYCUBIC_GET, new WaitingPacketData.EndCallback(EndMissionReward), null);
        }
        else
        {
            if (missionData.miRewardUserExp > 0)
            {
                // The level is sampled before experience is added. If it changed, field points are
                // raised by GetFieldPointMax, read after the experience was added, and the
                // level-up handler runs.
                int iPrevUserLevel = GameManager.Instance.miUserLevel;
                GameManager.Instance.AddUserExp(missionData.miRewardUserExp);

                if (iPrevUserLevel != GameManager.Instance.miUserLevel)
                {
                    GameManager.Instance.AddFieldPoint(GameManager.Instance.GetFieldPointMax());
                    GameManager.Instance.UserLevelUp();
                }
            }

            if (missionData.miRewardFieldPoint > 0)
            {
                // The claimed field points are always multiplied by the event rate, so 10 points
                // at rate 2 give 20. AddMission shows the multiplied figure only when the rate is
                // above 1.
                int iEventRate = GameManager.Instance.mEventTable.GetEventRate("FieldPoint_Notification");
                int iRewardFieldPoint = missionData.miRewardFieldPoint * iEventRate;
                GameManager.Instance.AddFieldPoint(iRewardFieldPoint);
            }

            if (missionData.miRewardGold > 0)
            {
                GameManager.Instance.AddGold(missionData.miRewardGold);
            }

            if (missionData.miRewardCubic > 0)
            {
                GameManager.Instance.AddCubic((int)missionData.miRewardCubic);
            }

            if (missionData.miRewardItem > 0)
            {
                // The item is built the same way as AddMission builds its icon: the reward code,
                // -1 and the mission's item count.
                Item item = new Item(missionData.miRewardItem, -1, missionData.miItemCount);
                GameManager.Instance.AddInventory(item);
            }

            // The generic reward packet carries only the mission code.
            NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_MISSION_REWARD, new SendMissionReward(missionData.miCode));
            GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_MISSION_REWARD, new WaitingPacketData.EndCallback(EndMissionReward), null);
        }
    }

    /// <summary>
    /// Shows the Select child on the group row whose MissionGroupItemUI.miIndex equals iIndex and
    /// hides it on every other row. UpdateMissionGroupList stores table indices there, so iIndex
    /// must be a table index too.
    /// </summary>
    public void SelectMissionGroup(int iIndex)
    {
        for (int i = 0; i < mMissionGroupListGridGObj.transform.childCount; i++)
        {
            Transform t = mMissionGroupListGridGObj.transform.GetChild(i);
            if (t.GetComponent<MissionGroupItemUI>().miIndex == iIndex)
            {
                t.transform.FindChild("Select").gameObject.SetActive(true);
            }
            else
            {
                t.transform.FindChild("Select").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills mission rows of one category, starting at grid child iIndex, and returns how many it
    /// filled. The caller passes the running total, so the passes write consecutive slots: 2
    /// claimable, 3 in-progress and 1 claimed mission fill slots 0-1, 2-4 and 5.
    /// </summary>
    public int AddMission(int iIndex, AddMissionType eAddMissionType)
    {
        int iCount = 0;

        for (int i = 0; i < mCurMissionGroupData.mMisssionPackageDataList.Count; i++)
        {
            MissionPackageData missionPackageData = mCurMissionGroupData.mMisssionPackageDataList[i];
            MissionData missionData = missionPackageData.GetCurMissionData();

            // This level filter matches the one in SetCurMissionGroup, which created exactly one
            // row per mission that passes it; the slots used here depend on that match.
            if (missionData.miOpenUserLevel > GameManager.Instance.miUserLevel)
                continue;

            bool bAdd = false;

            if (eAddMissionType == AddMissionType.Reward)
            {
                if (missionData.miValue == missionData.miTargetValue && missionData.mbReward == false)
                {
                    bAdd = true;
                }
            }
            else if (eAddMissionType == AddMissionType.Doing)
            {
                if (missionData.miValue != missionData.miTargetValue)
                {
                    bAdd = true;
                }
            }

            if (eAddMissionType == AddMissionType.Complete)
            {
                if (missionData.miValue == missionData.miTargetValue && missionData.mbReward == true)
                {
                    bAdd = true;
                }
            }

            if (bAdd == true)
            {
                // Post-increment: this mission takes slot iIndex, and the next match takes the
                // slot after it.
                GameObject missionObj = mMissionListGridGObj.transform.GetChild(iIndex++).gameObject;
                ++iCount;

                string str = missionData.mInfo;
                // Each #TV in the info text becomes the target value, so with a target of 5 every
                // #TV reads 5.
                str = str.Replace("#TV", missionData.miTargetValue.ToString());

                UILabel uiLabel = missionObj.transform.FindChild("NameLabel").GetComponent<UILabel>();
                uiLabel.text = str;
                uiLabel = missionObj.transform.FindChild("ValueLabel").GetComponent<UILabel>();
                uiLabel.text = "(" + missionData.miValue + "/" + missionData.miTargetValue + ")";
                uiLabel = missionObj.transform.FindChild("RewardLabel").GetComponent<UILabel>();
                GameObject itemObj = missionObj.transform.FindChild("Item").gameObject;
                // The reward label, item icon and event sprite start hidden and the label starts
                // empty. Each reward present below turns its part back on, so a mission with no
                // rewards shows none of them.
                Macro.SetActive(missionObj, "EventSprite", false);
                uiLabel.gameObject.SetActive(false);
                itemObj.SetActive(false);
                uiLabel.text = string.Empty;

                // Each reward type adds one line with a letter prefix, with newlines only between
                // entries. Experience 50 and gold 100 give U50, a newline, then G100.
                if (missionData.miRewardUserExp > 0)
                {
                    uiLabel.gameObject.SetActive(true);

                    if (uiLabel.text != string.Empty)
                    {
                        uiLabel.text += "\n";
                    }

                    uiLabel.text += "U" + missionData.miRewardUserExp;
                }

                if (missionData.miRewardFieldPoint > 0)
                {
                    int iRewardFieldPoint = missionData.miRewardFieldPoint;
                    int iEventRate = GameManager.Instance.mEventTable.GetEventRate("FieldPoint_Notification");

                    // The event sprite appears and the shown amount is multiplied only when the
                    // rate is above 1, so 10 points at rate 3 shows F30.
                    if (iEventRate > 1)
                    {
                        Macro.SetActive(missionObj, "EventSprite", true);
                        iRewardFieldPoint *= iEventRate;
                    }

                    uiLabel.gameObject.SetActive(true);

                    if (uiLabel.text != string.Empty)
                    {
                        uiLabel.text += "\n";
                    }

                    uiLabel.text += "F" + iRewardFieldPoint;
                }

                if (missionData.miRewardGold > 0)
                {
                    uiLabel.gameObject.SetActive(true);

                    if (uiLabel.text != string.Empty)
                    {
                        uiLabel.text += "\n";
                    }

                    uiLabel.text += "G" + missionData.miRewardGold;
                }

                if (missionData.miRewardCubic > 0)
                {
                    uiLabel.gameObject.SetActive(true);

                    if (uiLabel.text != string.Empty)
                    {
                        uiLabel.text += "\n";
                    }

                    uiLabel.text += "C" + missionData.miRewardCubic;
                }

                if (missionData.miRewardItem > 0)
                {
                    itemObj.SetActive(true);

                    // The item count goes on the icon's own StatusLabel, wrapped in an NGUI
                    // [ffff00]…[-] color tag, so the reward label holds only the numeric rewards.
                    Item item = new Item(missionData.miRewardItem, -1, missionData.miItemCount);

                    GameManager.Instance.SetItemIcon(itemObj, item, GameManager.SetItemIconEnableType.Enable, 1f);

                    uiLabel = itemObj.transform.FindChild("StatusLabel").GetComponent<UILabel>();
                    uiLabel.text = "[ffff00]" + item.miCount + "[-]";
                }

                GameObject moveBtnObj = missionObj.transform.FindChild("MoveButton").gameObject;
                GameObject rewardBtnObj = missionObj.transform.FindChild("RewardButton").gameObject;
                GameObject rewardCompleteObj = missionObj.transform.FindChild("RewardComplete").gameObject;

                moveBtnObj.transform.FindChild("TextLabel").GetComponent<UILabel>().text = LM.GetDic("이동");
                rewardBtnObj.transform.FindChild("TextLabel").GetComponent<UILabel>().text = LM.GetDic("받기");
                rewardCompleteObj.transform.FindChild("TextLabel").GetComponent<UILabel>().text = LM.GetDic("완료");

                // Finished missions hide the move button and show either the claimed mark or the
                // claim button. Unfinished missions hide both reward parts.
                if (missionData.miValue == missionData.miTargetValue)
                {
                    moveBtnObj.SetActive(false);

                    if (missionData.mbReward == true)
                    {
                        rewardCompleteObj.SetActive(true);
                        rewardBtnObj.SetActive(false);
                    }
                    else
                    {
                        rewardCompleteObj.SetActive(false);
                        rewardBtnObj.SetActive(true);
                    }
                }
                else
                {
                    // Move button only in the first mission group
                    if (miCurMissionGroupIndex == 0)
                    {
                        moveBtnObj.SetActive(true);
                    }
                    else
                    {
                        moveBtnObj.SetActive(false);
                    }

                    rewardCompleteObj.SetActive(false);
                    rewardBtnObj.SetActive(false);
                }

                // The row stores the package list position i rather than its slot, so
                // MissionReward finds the right mission whatever order the passes put the row in.
                MissionItemUI uiInfo = missionObj.GetComponent<MissionItemUI>();
                uiInfo.mMissionUI = this;
                uiInfo.miIndex = i;
            }
        }

        return iCount;
    }

    /// <summary>
    /// Switches the shown group. It marks the group in the group list, replaces the mission rows
    /// with fresh instances, one per mission unlocked at the player's level, and fills them in the
    /// order Reward, Doing, Complete.
    /// </summary>
    public void SetCurMissionGroup(int iIndex)
    {
        miCurMissionGroupIndex = iIndex;
        SelectMissionGroup(iIndex);

        foreach (Transform t in mMissionListGridGObj.transform)
        {
            Object.DestroyObject(t.gameObject);
        }

        // Unity destroys objects only later in the frame, so the old rows are also detached at
        // once. Without this they would still count as children, the new rows would come after
        // them, and AddMission's slot indices would land on the old rows.
        mMissionListGridGObj.transform.DetachChildren();

        // iIndex is used directly as the mission group table index.
        mCurMissionGroupData = GameManager.Instance.mMissionGroupTable.Get(iIndex);

        for (int i = 0; i < mCurMissionGroupData.mMisssionPackageDataList.Count; i++)
        {
            MissionPackageData missionPackageData = mCurMissionGroupData.mMisssionPackageDataList[i];
            MissionData missionData = missionPackageData.GetCurMissionData();

            if (missionData.miOpenUserLevel > GameManager.Instance.miUserLevel)
                continue;

            GameObject missionObj = Instantiate(mMissionItemPrefab) as GameObject;
            missionObj.transform.parent = mMissionListGridGObj.transform;
            missionObj.transform.localScale = Vector3.one;
        }

        int iCount = 0;

        // Each pass starts where the previous one ended. Every unlocked mission falls into exactly
        // one category, so the three counts add up to the number of rows created above.
        iCount += AddMission(iCount, AddMissionType.Reward);
        iCount += AddMission(iCount, AddMissionType.Doing);
        iCount += AddMission(iCount, AddMissionType.Complete);

        // Grid layout and scroll position are recomputed only after all rows are filled.
        mMissionListGridGObj.GetComponent<UIGrid>().Reposition();
        mMissionListScrollViewGObj.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Creates one empty row per visible group. UpdateMissionGroupList labels these rows by
    /// position, so it must walk the table in the same order with the same visibility test.
    /// </summary>
    private void MakeMissionGroupList()
    {
        for (int j = 0; j < GameManager.Instance.mMissionGroupTable.GetCount(); ++j)
        {
            MissionGroupData missionGroupData = GameManager.Instance.mMissionGroupTable.Get(j);
            // Skip mission groups that are not visible
            if (!missionGroupData.mbVisible)
            {
                continue;
            }
            GameObject missionGroupObj = Instantiate(mMissionGroupItemPrefab) as GameObject;
            missionGroupObj.transform.parent = mMissionGroupListGridGObj.transform;
            missionGroupObj.transform.localScale = Vector3.one;
        }
    }

    private void UpdateMissionGroupList()
    {
        int iCount = 0;

        for (int j = 0; j < GameManager.Instance.mMissionGroupTable.GetCount(); ++j)
        {
            MissionGroupData missionGroupData = GameManager.Instance.mMissionGroupTable.Get(j);
            if (!missionGroupData.mbVisible)
            {
                continue;
            }

            // iCount counts only visible groups and gives the row slot, while j is the table index
            // stored in the row. With group 1 hidden, group 2 fills row 1 and keeps miIndex 2.
            GameObject missionGroupObj = mMissionGroupListGridGObj.transform.GetChild(iCount++).gameObject;

            if (missionGroupData.IsCompleteMission() == true)
            {
                missionGroupObj.transform.FindChild("Mark").gameObject.SetActive(true);
            }
            else
            {
                missionGroupObj.transform.FindChild("Mark").gameObject.SetActive(false);
            }

            UILabel uiLabel = missionGroupObj.transform.FindChild("NameLabel").GetComponent<UILabel>();
            uiLabel.text = missionGroupData.mName;

            MissionGroupItemUI uiInfo = missionGroupObj.GetComponent<MissionGroupItemUI>();
            uiInfo.mMissionUI = this;
            uiInfo.miIndex = j;
        }

        mMissionGroupListGridGObj.GetComponent<UIGrid>().Reposition();
        mMissionGroupListScrollViewGObj.GetComponent<UIScrollView>().ResetPosition();
    }

    private void EndReceiveMissionList()
    {
        UpdateMissionGroupList();
        SetCurMissionGroup(miCurMissionGroupIndex);
    }

    /// <summary>
    /// Sends an empty mission list request and waits; EndReceiveMissionList then redraws both
    /// lists.
    /// </summary>
    private void ReceiveMissionList()
    {
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_MISSION_LIST, null);
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_MISSION_LIST, new WaitingPacketData.EndCallback(EndReceiveMissionList), null);
    }

    /// <summary>
    /// Places the popup under the root UI object at the origin with unit scale. It then sets the
    /// daily cubic mission's state before building the lists, because AddMission sorts rows by that
    /// state.
    /// </summary>
    public void Show()
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        MissionData cubicMission = GameManager.Instance.mMissionTable.Get(MissionData.DAILY_CUBIC_GET);
        // While the daily cubic timer has seconds left, the mission counts as finished: claimable
        // when mbGetDailyCubic is true, otherwise shown as claimed. With no time left it is reset
        // to value 0 and unclaimed, so it lists as in progress.
        if (GameManager.Instance.RemainDailyCubicSec() > 0)
        {
            cubicMission.miValue = cubicMission.miTargetValue;

            if (GameManager.Instance.mbGetDailyCubic)
            {
                cubicMission.mbReward = false;
            }
            else
            {
                cubicMission.mbReward = true;
            }
        }
        else
        {
            cubicMission.miValue = 0;
            cubicMission.mbReward = false;
        }

        // MakeMissionGroupList must run before UpdateMissionGroupList, which fills the rows it
        // created by position.
        MakeMissionGroupList();
        UpdateMissionGroupList();
        SetCurMissionGroup(miCurMissionGroupIndex);
    }

    private void Awake()
    {
        mMissionGroupItemPrefab = Resources.Load("UI/Prefab/MissionGroupItem") as GameObject;
        mMissionItemPrefab = Resources.Load("UI/Prefab/MissionItem") as GameObject;
        // The popup hierarchy must contain MissionGroupList/ScrollView/Grid and
        // MissionList/ScrollView/Grid. Both row prefabs must load from a Resources folder at
        // UI/Prefab.
        mMissionGroupListScrollViewGObj = transform.FindChild("MissionGroupList/ScrollView").gameObject;
        mMissionGroupListGridGObj = mMissionGroupListScrollViewGObj.transform.FindChild("Grid").gameObject;
        mMissionListScrollViewGObj = transform.FindChild("MissionList/ScrollView").gameObject;
        mMissionListGridGObj = mMissionListScrollViewGObj.transform.FindChild("Grid").gameObject;
    }

    void Start()
    {
    }

    /// <summary>
    /// A back key press reported for this popup's object closes it the same way as the close
    /// button.
    /// </summary>
    void Update()
    {
        //BackKey
        if (GameManager.Instance.GetBackKeyDown(gameObject) == true)
        {
            ClickCloseButton();
        }
    }
}
