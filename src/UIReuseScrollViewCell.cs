/*
 * Base for reusable list cells, each refreshed from one item's data.
 */
using UnityEngine;

public abstract class UIReuseScrollViewCell : MonoBehaviour {

    public abstract void UpdateData(IReuseCellData CellData);
}
