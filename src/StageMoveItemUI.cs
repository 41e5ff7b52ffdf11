/*
 * Forwards a click on a stage move entry to the item popup; an index of -1 makes the click do
 * nothing.
 */
using UnityEngine;

public class StageMoveItemUI : MonoBehaviour
{
    public ItemPopupUI mItemPopupUI;

    public int miIndex;

    public void ClickStageMoveItem()
    {
        if (miIndex != -1)
        {
            mItemPopupUI.StageMove(miIndex);
        }
    }


    void Start()
    {

    }

    void Update()
    {
    }
}
