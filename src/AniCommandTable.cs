/*
 * Builds a name-keyed lookup of animation commands from the rows parsed by TextParse. SetData must
 * run before Get or GetCommand, which read the dictionary it creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	public class AniCommandTable : TextParse 
	{
		public int miCount = 0;
		private Dictionary<string, AniCommandData> mAniCommandDataDic = null;

		public override void SetData()
		{
			mAniCommandDataDic = new Dictionary<string, AniCommandData>();

			miCount = 0;
			foreach(Queue oStringQueue in mStringArrayList)
			{
				AniCommandData oAniCommandData = new AniCommandData(); 

				// Each row queue yields the name first, then the command.
				oAniCommandData.mName = (string)oStringQueue.Dequeue();
				oAniCommandData.mCommand = (string)oStringQueue.Dequeue();
				
				// On duplicate names the first row wins, and miCount counts only unique names.
				if(mAniCommandDataDic.ContainsKey(oAniCommandData.mName) == true)
					continue;

				mAniCommandDataDic.Add(oAniCommandData.mName, oAniCommandData);
				
				miCount++;
			}

			// The parsed rows are released, so calling SetData again needs the list filled again.
			mStringArrayList.Clear();
			mStringArrayList = null;
		}

		public AniCommandData Get(string Name)
		{
			AniCommandData oAniCommandData = null;

			if (mAniCommandDataDic.TryGetValue(Name, out oAniCommandData) == false)
				return null;

			return oAniCommandData;
		}

		public string GetCommand(string Name)
		{
			AniCommandData oAniCommandData = null;
			
			if (mAniCommandDataDic.TryGetValue(Name, out oAniCommandData) == false)
				return string.Empty;
			
			return oAniCommandData.mCommand;
		}

		public Dictionary<string, AniCommandData> GetAniCommandDataDic()
		{
			return mAniCommandDataDic;
		}
}
