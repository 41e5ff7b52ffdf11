/*
 * Shows a dialogue line in a UI panel that follows its speaker on screen. SetText stores the
 * character and fills the label, frame and icon, and the panel is then moved above that character
 * every frame.
 */
using UnityEngine;

public class StageDialoguePanel : MonoBehaviour
{
    protected Character mChar;

    /// <summary>
    /// Heroes get a frame and a portrait loaded by their prefab name, while other characters hide
    /// both. Frame and icon anchors are then reset so they follow the new text.
    /// </summary>
    public void SetText(Character oChar, string Text)
    {
        mChar = oChar;

        Macro.UILabel(gameObject, "TextLabel", Text);

        if (mChar.mCharacterData.meType == CharacterData.Type.Hero)
        {
            Macro.SetActive(gameObject, "Frame", true);
            Macro.SetActive(gameObject, "Icon", true);

            Macro.UITexture(gameObject, "Icon", "UI/Sprite/Unit_Photo/" + mChar.mCharacterData.mPrefab);
        }
        else
        {
            Macro.SetActive(gameObject, "Frame", false);
            Macro.SetActive(gameObject, "Icon", false);
        }

        UISprite oFrame = transform.FindChild("Frame").GetComponent<UISprite>();
        oFrame.ResetAndUpdateAnchors();

        UITexture oIcon = transform.FindChild("Icon").GetComponent<UITexture>();
        oIcon.ResetAndUpdateAnchors();
    }

    void Start()
    {
    }

    /// <summary>
    /// The panel sits mfInfoPosY above the character, or half that when mbPhysics is set, converted
    /// to UI coordinates. SetText must have set mChar before the first update.
    /// </summary>
    void UpdateObject()
    {
        Vector3 oPos = mChar.GetPos();

        oPos.y += (mChar.mbPhysics) ? mChar.mfInfoPosY / 2.0f : mChar.mfInfoPosY;

        Vector3 oUIScreenPos = GameManager.Instance.WorldToUIScreenPos(oPos);
        transform.localPosition = oUIScreenPos;
    }

    /// <summary>
    /// The game's frame rate type picks whether FixedUpdate or Update moves the panel; the other
    /// one does nothing.
    /// </summary>
    void FixedUpdate()
    {
        if (GameManager.meFrameRateType == FrameRateType.FixedTime)
        {
            UpdateObject();
        }
    }

    void Update()
    {
        if (GameManager.meFrameRateType == FrameRateType.DeltaTime)
        {
            UpdateObject();
        }
    }
}
