// Stand-in for Unity's AndroidJavaClass: a native class reached through AndroidJavaObject's static calls.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
