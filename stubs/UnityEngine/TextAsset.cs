// Stand-in for Unity's TextAsset: the bytes of a file under Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes;

		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] bytes)
		{
			mBytes = bytes;
		}

		public byte[] bytes { get { return mBytes; } }
	}
}
