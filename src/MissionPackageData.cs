/*
 * Returns the first unrewarded mission in a package, or the last one once all are rewarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionPackageData
{
	public int miPackage;
	public List<MissionData> mMissionDataList = new List<MissionData>();
	
	public MissionData GetCurMissionData()
	{
		for(int i=0;i<mMissionDataList.Count;i++)
		{
			if(!mMissionDataList[i].mbReward)
			{
				return mMissionDataList[i];
			}
		}
		
		return mMissionDataList[mMissionDataList.Count - 1];
	}
}
