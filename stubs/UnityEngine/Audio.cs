// Stand-in for the engine (UnityEngine): AudioSource and AudioListener (silent; a clip plays for its length in unscaled time, as sound does not pause with timeScale).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_Clip;
		[SerializeField]
		float m_Volume = 1f;
		[SerializeField]
		bool m_Loop;
		bool playing;
		float startedAt;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public bool isPlaying
		{
			get { return playing && m_Clip != null && (m_Loop || Time.realtimeSinceStartup - startedAt < m_Clip.length); }
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.realtimeSinceStartup;
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
