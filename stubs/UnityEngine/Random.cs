// Stand-in for Unity's Random: ranges and random directions drawn from one static System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random mRandom = new System.Random();

		// In [0, 1], both ends included.
		public static float value { get { return (float)(mRandom.Next(0, 16777217) / 16777216.0); } }

		// min inclusive, max inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min inclusive, max exclusive; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min < max)
				return mRandom.Next(min, max);
			if (min > max)
				return min - mRandom.Next(0, min - max);
			return min;
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float fZ = Range(-1f, 1f);
				float fAngle = Range(0f, 2f * Mathf.PI);
				float fR = Mathf.Sqrt(1f - fZ * fZ);
				return new Vector3(fR * Mathf.Cos(fAngle), fR * Mathf.Sin(fAngle), fZ);
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float fAngle = Range(0f, 2f * Mathf.PI);
				float fR = Mathf.Sqrt(value);
				return new Vector2(fR * Mathf.Cos(fAngle), fR * Mathf.Sin(fAngle));
			}
		}
	}
}
