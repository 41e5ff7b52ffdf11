/*
 * Reusable scroll-view cell that copies the text and colour from a TextItemCellData onto its child
 * "TextLabel" each time it is bound to data.
 */
using UnityEngine;

public class TextItemUI : UIReuseScrollViewCell {
    public TextItemUI() {
    }

    public override void UpdateData(IReuseCellData CellData) {
        // The cast throws for any other IReuseCellData type, so this cell only works with
        // TextItemCellData.
        TextItemCellData oTextItemCellData	= (TextItemCellData)CellData;

		Transform TextLabelTransform		= transform.FindChild("TextLabel");
		UILabel oUILabel					= TextLabelTransform.GetComponent<UILabel>();
		oUILabel.text						= oTextItemCellData.mText;
		oUILabel.color						= oTextItemCellData.mColor;
    }

	// COMPONENT: ---------------------------------------------------------------------------------
	void Start () {
	}
	void Update () {
	}
}
