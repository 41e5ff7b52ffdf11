/*
 * Enhance rules of one item grade. An item collects enhance points (Item.miEnhance); each of the
 * Item.MAX_ENHANCE_GRADE steps is reached at miaEnhancePoint[i] total points and then raises the
 * item's stats by miaEnhanceRate[i] percent. A step with 0 points does not exist for this grade.
 */
public class ItemEnhanceData
{
	public int miGrade;
	public int miMaxEnhance;
	public int miPricePerPoint;
	public int[] miaEnhancePoint = new int[Item.MAX_ENHANCE_GRADE];
	public int[] miaEnhanceRate = new int[Item.MAX_ENHANCE_GRADE];

	public int GetEnhanceGrade(int iEnhance)
	{
		int iGrade = 0;
		for(int i = 0; i < miaEnhancePoint.Length; i++)
		{
			if(miaEnhancePoint[i] > 0 && iEnhance >= miaEnhancePoint[i])
				iGrade = i + 1;
		}
		return iGrade;
	}

	public int GetEnhanceRate(int iEnhance)
	{
		int iGrade = GetEnhanceGrade(iEnhance);
		if(iGrade == 0)
			return 0;
		return miaEnhanceRate[iGrade - 1];
	}

	// Gold for the points being added.
	public int GetPrice(int iAddEnhance)
	{
		return iAddEnhance * miPricePerPoint;
	}

	public bool IsMaxEnhance(int iEnhance)
	{
		return iEnhance >= miMaxEnhance;
	}

	// Progress inside the current step: points gathered since the last step reached, and the size
	// of the step being filled. Past the last step the last step is shown (the caller clamps).
	public void GetCurEnhance(int iEnhance, out int iCurEnhance, out int iMaxEnhance)
	{
		int iLastStep = 0;
		while(iLastStep < miaEnhancePoint.Length - 1 && miaEnhancePoint[iLastStep + 1] > 0)
			iLastStep++;
		int iStep = System.Math.Min(GetEnhanceGrade(iEnhance), iLastStep);
		int iBase = iStep > 0 ? miaEnhancePoint[iStep - 1] : 0;
		iCurEnhance = iEnhance - iBase;
		iMaxEnhance = miaEnhancePoint[iStep] - iBase;
	}
}
