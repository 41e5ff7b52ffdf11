// Stand-in for Unity's AudioSource: stored settings; a played clip plays for its length, or until stopped when looping (nothing is heard).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool mbPlaying;
		float mfPlayTime;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get { return mbPlaying && clip != null && (loop || Time.unscaledTime - mfPlayTime < clip.length); } }

		public void Play()
		{
			mbPlaying = true;
			mfPlayTime = Time.unscaledTime;
		}

		public void Stop()
		{
			mbPlaying = false;
		}
	}
}
