// Stand-in for Unity's AnimationCurve: keys sorted by time, evaluated as Hermite splines, clamped outside the keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public sealed class AnimationCurve
	{
		List<Keyframe> mKeyList = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			foreach (Keyframe oKey in keys)
				AddKey(oKey);
		}

		public Keyframe[] keys { get { return mKeyList.ToArray(); } }

		// Index of the new key, or -1 when a key already sits at that time.
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < mKeyList.Count && mKeyList[i].time < key.time)
				i++;
			if (i < mKeyList.Count && mKeyList[i].time == key.time)
				return -1;
			mKeyList.Insert(i, key);
			return i;
		}

		public float Evaluate(float time)
		{
			if (mKeyList.Count == 0)
				return 0f;
			if (time <= mKeyList[0].time)
				return mKeyList[0].value;
			int i = 1;
			while (i < mKeyList.Count && mKeyList[i].time < time)
				i++;
			if (i == mKeyList.Count)
				return mKeyList[i - 1].value;
			Keyframe k0 = mKeyList[i - 1], k1 = mKeyList[i];
			float fDt = k1.time - k0.time;
			float s = (time - k0.time) / fDt;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * fDt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * fDt;
		}
	}
}
