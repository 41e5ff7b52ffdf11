/*
 * Groups missions into packages keyed by package number and reports whether any package's current
 * mission is finished but unrewarded. Packages are created on demand as missions are added.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionGroupData
{
	public int miIndex;
	public string mName;
	public bool mbVisible;
	public List<MissionPackageData> mMisssionPackageDataList = new List<MissionPackageData>();

	public MissionPackageData GetMissionPackageData(int iPackage)
	{
		for(int i=0;i<mMisssionPackageDataList.Count;i++)
		{
			MissionPackageData oMissionPackageData = mMisssionPackageDataList[i];
			if(oMissionPackageData.miPackage == iPackage)
			{
				return oMissionPackageData;
			}
		}

		return null;
	}
	
	public MissionPackageData GetMissionPackageData(string Name)
	{
		for(int i=0;i<mMisssionPackageDataList.Count;i++)
		{
			MissionPackageData oMissionPackageData = mMisssionPackageDataList[i];
			// Matches on the name of a package's first mission.
			if(oMissionPackageData.mMissionDataList[0].mName == Name)
			{
				return oMissionPackageData;
			}
		}
		
		return null;
	}
	
	public void AddMissionData(MissionData oMissionData, int iPackage)
	{
		MissionPackageData oMissionPackageData = GetMissionPackageData(iPackage);
		if(oMissionPackageData == null)
		{
			// New packages are appended, so list order follows first arrival.
			oMissionPackageData = new MissionPackageData();
			oMissionPackageData.miPackage = iPackage;
			mMisssionPackageDataList.Add(oMissionPackageData);
		}
		oMissionPackageData.mMissionDataList.Add(oMissionData);
	}
	
	public bool IsCompleteMission()
	{
		for(int i=0;i<mMisssionPackageDataList.Count;i++)
		{
			MissionPackageData oMissionPackageData = mMisssionPackageDataList[i];
			
			MissionData oMissionData = oMissionPackageData.GetCurMissionData();
			// True when a current mission has reached its target but is not yet rewarded.
			if(oMissionData.miValue == oMissionData.miTargetValue && !oMissionData.mbReward)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void ClearMissionValue()
	{
		foreach(MissionPackageData oMissionPackageData in mMisssionPackageDataList)
		{
			foreach(MissionData oMissionData in oMissionPackageData.mMissionDataList)
			{
				oMissionData.miValue = 0;
				oMissionData.mbReward = false;
			}
		}
	}
}
