/*
 * Builds mission groups from parsed rows, binds every mission from the mission table into a group
 * and package by its code, and reads or raises progress by package name. SetData must run before
 * SetLanguageData and BindMission, since both rely on the group list it fills.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionGroupTable : TextParse
{
	// 미션 리스트
	private List<MissionGroupData> mMissionGroupDataList = new List<MissionGroupData>();
	
	// 설정
	private void ReadStringData(MissionGroupData oMissionGroupData, Queue StringList)
	{
		oMissionGroupData.miIndex = Convert.ToInt32(StringList.Dequeue());
		oMissionGroupData.mName = (string)StringList.Dequeue();
		// A visibility value of 1 means visible; any other number means hidden.
		oMissionGroupData.mbVisible = Convert.ToInt32(StringList.Dequeue()) == 1 ? true : false;
	}
	
	public override void SetData()
	{
		foreach (Queue InfoStringList in mStringArrayList)
		{	
			MissionGroupData oMissionGroupData = new MissionGroupData();
			ReadStringData(oMissionGroupData, InfoStringList);
			AddMissionGroupData(oMissionGroupData);
		}
		
		mStringArrayList.Clear ();
		mStringArrayList = null;
	}

	public override void SetLanguageData(string LanguageStr)
	{
		// Language rows are matched to groups by position, so they must follow the same order and
		// count as the base rows.
		for(int i=0;i<mStringArrayList.Count;i++)
		{
			Queue LanguageStringList = (Queue)mStringArrayList[i];
			
			if(LanguageStr == "Kor")
			{
				MissionGroupData LanguageMissionGroupData = new MissionGroupData();
				ReadStringData(LanguageMissionGroupData, LanguageStringList);
				
				MissionGroupData OrgMissionGroupData = mMissionGroupDataList[i];
				OrgMissionGroupData.mName = LanguageMissionGroupData.mName;
			}
			else
			{
				MissionGroupData OrgMissionGroupData = mMissionGroupDataList[i];
				OrgMissionGroupData.mName = (string)LanguageStringList.Dequeue();
			}
			
		}	
		
		mStringArrayList.Clear ();
		mStringArrayList = null;
	}
	
	public void AddMissionGroupData(MissionGroupData oMissionGroupData)
	{
		mMissionGroupDataList.Add(oMissionGroupData);
	}
	
	public int GetCount()
	{
		return mMissionGroupDataList.Count;
	}
	
	public MissionGroupData Get(int iIndex)
	{
		return mMissionGroupDataList[iIndex];
	}

	private void AddMissionData(MissionData oMissionData)
	{
		// Group is the code divided by 100000000, package the code divided by 10000: code
		// 301230005 gives group 3, package 30123. A mission with no matching group is dropped.
		int iMissionGroupIndex = (int)(oMissionData.miCode / 100000000);
		int iMissionPackageIndex = (int)(oMissionData.miCode / 10000);
		
		MissionGroupData oMissionGroupData = null;
		
		for(int j=0;j<mMissionGroupDataList.Count;j++)
		{
			oMissionGroupData = mMissionGroupDataList[j];
			if(oMissionGroupData.miIndex == iMissionGroupIndex)
			{
				oMissionGroupData.AddMissionData(oMissionData, iMissionPackageIndex);
				break;
			}
		}
	}
	
	// 미션 매핑
	public void BindMission()
	{
		// Mission order within a package follows the dictionary's enumeration order.
		IDictionaryEnumerator MeshDataEnumerator = (IDictionaryEnumerator)GameManager.Instance.mMissionTable.GetMissionDic().GetEnumerator();
		
		while(MeshDataEnumerator.MoveNext())
		{
			MissionData oMissionData = (MissionData)MeshDataEnumerator.Value;
			AddMissionData(oMissionData);
		}
	}
	
	// 미션 완료
	public bool IsCompleteMission()
	{
		for(int i=0;i<mMissionGroupDataList.Count;i++)
		{
			MissionGroupData oMissionGroupData = mMissionGroupDataList[i];
			if(oMissionGroupData.IsCompleteMission())
			{
				return true;
			}
		}
		
		return false;
	}
	
	// 값 얻어오기
	public int GetValue(string Name)
	{
		int iValue = 0;
		MissionGroupData oMissionGroupData = null;

		for(int i=0;i<mMissionGroupDataList.Count;i++)
		{
			oMissionGroupData = mMissionGroupDataList[i];
			
			MissionPackageData oMissionPackageData = oMissionGroupData.GetMissionPackageData(Name);
			if(oMissionPackageData != null)
			{
				// Completed missions set the result to their target, and the first partly done
				// mission returns its value. With targets 10, 50, 100 and values 10, 23, 0, the
				// result is 23. It is 0 if none has started.
				for(int j=0;j<oMissionPackageData.mMissionDataList.Count;j++)
				{
					MissionData oMissionData = oMissionPackageData.mMissionDataList[j];
					if(oMissionData.miValue == oMissionData.miTargetValue)
					{
						iValue = oMissionData.miTargetValue;
					}
					else if(oMissionData.miValue != 0)
					{
						return oMissionData.miValue;
					}
				}
			}
		}
		
		return iValue;
	}
	
	// 값 설정하기
	public enum ValueSetType
	{
		GreatEqual = 1,
		LessEqual = 2,
	}
	public void SetValue(string Name, int iValue, ValueSetType eValueSetType)
	{
		MissionGroupData oMissionGroupData = null;

		for(int i=0;i<mMissionGroupDataList.Count;i++)
		{
			oMissionGroupData = mMissionGroupDataList[i];
			
			MissionPackageData oMissionPackageData = oMissionGroupData.GetMissionPackageData(Name);
			if(oMissionPackageData != null)
			{
				for(int j=0;j<oMissionPackageData.mMissionDataList.Count;j++)
				{
					MissionData oMissionData = oMissionPackageData.mMissionDataList[j];
					MissionData oSubMissionData = null;
					if(j > 0)
					{
						oSubMissionData = oMissionPackageData.mMissionDataList[j - 1];
					}
					
					// Missions already at their target are skipped.
					if(oMissionData.miValue != oMissionData.miTargetValue)
					{
						if(eValueSetType == ValueSetType.GreatEqual)
						{
							// A value at or past the target completes the mission. Otherwise
							// progress rises only when this is the first mission or the previous
							// target is met. With targets 10, 50, 100, a value of 60 completes the
							// first two and sets the third to 60; a value of 30 leaves the third
							// unchanged.
							if(oMissionData.miTargetValue <= iValue)
							{
								oMissionData.miValue = oMissionData.miTargetValue;
								oMissionData.mbChangeValue = true;
							}
							else if(oSubMissionData == null ||
							        (oSubMissionData != null && oSubMissionData.miTargetValue <= iValue))
							{
								if(oMissionData.miValue < iValue)
								{
									oMissionData.miValue = iValue;
									oMissionData.mbChangeValue = true;
								}
							}
						}
						else if(eValueSetType == ValueSetType.LessEqual)
						{
							// Mirrors the branch above for values where lower is better; progress
							// only moves down.
							if(oMissionData.miTargetValue >= iValue)
							{
								oMissionData.miValue = oMissionData.miTargetValue;
								oMissionData.mbChangeValue = true;
							}
							else if(oSubMissionData == null ||
							        (oSubMissionData != null && oSubMissionData.miTargetValue >= iValue))
							{
								if(oMissionData.miValue > iValue)
								{
									oMissionData.miValue = iValue;
									oMissionData.mbChangeValue = true;
								}
							}
						}
					}
				}
			}
		}
	}
}
