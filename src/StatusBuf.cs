/// <summary>
/// Holds a fixed number of integer stats, each stored as GameManager.Shuffle of the stat times 100
/// and read back through Unshuffle. The type accessors take 1-based types, while GetValue takes a
/// 0-based index. The growth getters add the second raw value times (level-1)/100 to the first; for
/// example, raw 1000 and 5000 at level 3 give (1000+5000*2/100)/100 = 11.
/// </summary>
public class StatusBuf {
	private const int DEVIDE_NUM=100;
	private int[] miaStatus;

	public StatusBuf(int iCount) {
		miaStatus=new int[iCount];
		Init();
	}

	public int GetCount() {
		return miaStatus.Length;
	}
	public int GetValue(int iIndex) {
		return GameManager.Unshuffle(miaStatus[iIndex])/DEVIDE_NUM;
	}
	public int GetInt(int iType) {
		return GameManager.Unshuffle(miaStatus[iType-1])/DEVIDE_NUM;
	}
	public void SetInt(int iType,int iValue) {
		miaStatus[iType-1]=GameManager.Shuffle(iValue*DEVIDE_NUM);
	}
	public double GetDouble(int iType) {
		return GameManager.Unshuffle(miaStatus[iType-1])/100.0;
	}
	public void SetDouble(int iType,double dValue) {
		miaStatus[iType-1]=GameManager.Shuffle((int)(dValue*100));
	}
	public int GetGrowthValueInt(int iType1,int iType2,int iLevel) {
		int iValue1=GameManager.Unshuffle(miaStatus[iType1-1]);
		int iValue2=GameManager.Unshuffle(miaStatus[iType2-1]);
		return (iValue1+iValue2*(iLevel-1)/DEVIDE_NUM)/DEVIDE_NUM;
	}
	public double GetGrowthValueDouble(int iType1,int iType2,int iLevel) {
		int iValue1=GameManager.Unshuffle(miaStatus[iType1-1]);
		int iValue2=GameManager.Unshuffle(miaStatus[iType2-1]);
		return (iValue1+iValue2*(iLevel-1)/DEVIDE_NUM)/100.0f;
	}
	public void Init() {
		for(int i=0;i<miaStatus.Length;i++) {
			miaStatus[i]=GameManager.Shuffle(0);
		}
	}
	public void Set(StatusBuf oStatusBuf) {
		for(int i=0;i<miaStatus.Length;i++) {
			miaStatus[i]=oStatusBuf.miaStatus[i];
		}
	}
	/// <summary>
	/// Adds the other buffer's raw values raised by iAddRate percent; for example, 200 at rate 50
	/// adds 300.
	/// </summary>
	public void Add(StatusBuf oStatusBuf,int iAddRate) {
		for(int i=0;i<miaStatus.Length;i++) {
			int iValue1=GameManager.Unshuffle(miaStatus[i]);
			int iValue2=GameManager.Unshuffle(oStatusBuf.miaStatus[i]);
			iValue2+=iValue2*iAddRate/DEVIDE_NUM;
			miaStatus[i]=GameManager.Shuffle(iValue1+iValue2);
		}
	}
}
