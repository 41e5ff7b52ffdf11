/*
 * Passes a stage row's button clicks, together with the row index, to the campaign popup that owns
 * the row.
 */
using UnityEngine;

public class StageItemUI : MonoBehaviour
{
    public CampaignPopupUI mCampaignPopupUI;

    public int miIndex;

    public void ClickBattleButton()
    {
        mCampaignPopupUI.BattleStage(miIndex);
    }

    public void ClickMuiltBattleButton()
    {
        mCampaignPopupUI.MultiBattleStage(miIndex);
    }

    public void ClickRechargeCountButton()
    {
        mCampaignPopupUI.RechargeHardStageCount(miIndex);
    }


    void Start()
    {

    }

    void Update()
    {
    }
}
