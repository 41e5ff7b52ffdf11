using UnityEngine;
using System.Collections.Generic;

/*
 * List of cells inside an NGUI scroll view. It keeps the IReuseCellData of every row in order;
 * UpdateAllCellData keeps one cell, made from m_CellPrefab, under this grid for each data item,
 * laid out in m_Column columns of m_CellWidth x m_CellHeight, and hands each its data through
 * UIReuseScrollViewCell.UpdateData. Cells are named by their index.
 */
public class UIReuseGrid : MonoBehaviour {
	public GameObject		m_CellPrefab;
	public UIScrollView		m_ReuseScrollView;
	public int				m_Column		= 1;
	public float			m_CellWidth		= 100f;
	public float			m_CellHeight	= 100f;

	private List<IReuseCellData>			mCellDataList	= new List<IReuseCellData>();
	private List<UIReuseScrollViewCell>		mCellList		= new List<UIReuseScrollViewCell>();

	public int CellDataCount {
		get { return mCellDataList.Count; }
	}

	public IReuseCellData GetCellData(int iIndex) {
		return mCellDataList[iIndex];
	}

	// bUpdate: refresh the cells at once instead of at the next UpdateAllCellData.
	public void AddItem(IReuseCellData CellData, bool bUpdate = false) {
		CellData.Index		= mCellDataList.Count;
		mCellDataList.Add(CellData);
		if(bUpdate) {
			UpdateAllCellData();
		}
	}

	public void ClearItem(bool bUpdate) {
		mCellDataList.Clear();
		if(bUpdate) {
			UpdateAllCellData();
		}
	}

	public void UpdateAllCellData() {
		while(mCellList.Count > mCellDataList.Count) {
			Destroy(mCellList[mCellList.Count - 1].gameObject);
			mCellList.RemoveAt(mCellList.Count - 1);
		}
		for(int i = 0; i < mCellDataList.Count; i++) {
			if(i == mCellList.Count) {
				mCellList.Add(MakeCell(i, mCellDataList[i]));
			}
			mCellList[i].UpdateData(mCellDataList[i]);
		}
	}

	private UIReuseScrollViewCell MakeCell(int iIndex, IReuseCellData CellData) {
		GameObject oCellGObj				= (GameObject)Instantiate(m_CellPrefab);
		oCellGObj.name						= iIndex.ToString();
		oCellGObj.transform.parent			= transform;
		oCellGObj.transform.localScale		= Vector3.one;
		oCellGObj.transform.localPosition	= new Vector3((iIndex % m_Column) * m_CellWidth, -(iIndex / m_Column) * m_CellHeight, 0f);
		oCellGObj.SetActive(true);

		UIReuseScrollViewCell oCell			= oCellGObj.GetComponent<UIReuseScrollViewCell>();
		if(oCell == null) {
			// A cell prefab carries the cell script that shows its data: XxxCellData is shown by XxxUI.
			oCell	= (UIReuseScrollViewCell)oCellGObj.AddComponent(System.Type.GetType(CellData.GetType().Name.Replace("CellData", "UI")));
		}
		return oCell;
	}
}
