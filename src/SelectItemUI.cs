/*
 * One selectable row: clicking it forwards its stored index to the owning picker.
 */
using UnityEngine;

public class SelectItemUI : MonoBehaviour {

    public SelectItemPopupUI mSelectItemPopupUI;
    public int miIndex;
    public int miValue;

    public void ClickHeroItem()
    {
        mSelectItemPopupUI.SelectItem(miIndex);
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
