/*
 * Keeps a rolling on-screen debug log of the last 34 lines in static state shared by every
 * instance. InitDebug, run from Start, finds the UI Root's Debug/BackSprite and Debug/TextLabel
 * children and clears the buffer. Each AddDebugLog call then redraws the label from oldest to
 * newest. The button handler shows or hides the backing sprite. Both need InitDebug to have run
 * first.
 */
#region USING

using UnityEngine;

#endregion // USING



public class DebugUI : MonoBehaviour
{
    /// <summary>
    /// Ring buffer; its length sets how many lines are shown, and empty slots still print as blank
    /// lines.
    /// </summary>
    static string[] maDebugLog = new string[34];
    static GameObject mDebugBackSpriteGObj = null;
    static UILabel mDebugTextLabel = null;
    /// <summary>
    /// Total lines ever added, not capped, so modulo length gives the next write slot.
    /// </summary>
    static int miDebugLogCount = 0;



    public void ClickDebugBackOnOffButton()
    {
        if (mDebugBackSpriteGObj.activeSelf)
        {
            mDebugBackSpriteGObj.SetActive(false);
        }
        else
        {
            mDebugBackSpriteGObj.SetActive(true);
        }
    }



    static public void InitDebug()
    {
        Transform oUIRootTransform = GameObject.Find("/UI Root").transform;

        mDebugBackSpriteGObj = oUIRootTransform.FindChild("Debug/BackSprite").gameObject;

        mDebugTextLabel = oUIRootTransform.FindChild("Debug/TextLabel").GetComponent<UILabel>();

        for (int i = 0; i < maDebugLog.Length; i++)
        {
            maDebugLog[i] = string.Empty;
        }
        miDebugLogCount = 0;
    }



    static public void AddDebugLog(string Text)
    {
        int iCurrIndex = miDebugLogCount % maDebugLog.Length;
        maDebugLog[iCurrIndex] = Text;
        miDebugLogCount++;

        // Once the buffer has wrapped, the oldest line sits just after the newest. For example,
        // after 35 adds the 35th went to slot 0 and drawing starts at slot 1.
        int iStartIndex = miDebugLogCount > maDebugLog.Length ? miDebugLogCount - maDebugLog.Length : 0;
        iStartIndex %= maDebugLog.Length;

        string oText = string.Empty;
        for (int i = 0; i < maDebugLog.Length; i++)
        {
            int iIndex = (iStartIndex + i) % maDebugLog.Length;

            oText = oText + maDebugLog[iIndex] + "\n";
        }
        mDebugTextLabel.text = oText;
    }



    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        InitDebug();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
