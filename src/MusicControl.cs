using UnityEngine;

/// <summary>
/// Plays the background music in a loop; one object kept across scenes, made on first use.
/// </summary>
public class MusicControl : MonoBehaviour
{
	private static MusicControl _instance;
	public static MusicControl instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("MusicControl");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<MusicControl>();
			}
			return _instance;
		}
	}

	private AudioSource m_AudioSource;
	private MusicEnum m_Music;

	/// <summary>
	/// The clip Resources holds under the music's name, only while game sound is on; music that
	/// already plays goes on.
	/// </summary>
	public void PlayMusic(MusicEnum music)
	{
		if (!GameConfig.GameSoundOpen)
			return;

		if (m_AudioSource == null)
		{
			m_AudioSource = gameObject.AddComponent<AudioSource>();
			m_AudioSource.loop = true;
		}
		if (m_AudioSource.isPlaying && m_Music == music)
			return;
		m_Music = music;
		m_AudioSource.clip = Resources.Load(music.ToString(), typeof(AudioClip)) as AudioClip;
		m_AudioSource.Play();
	}

	public void StopMusic()
	{
		if (m_AudioSource != null)
			m_AudioSource.Stop();
	}
}
