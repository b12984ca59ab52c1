using UnityEngine;

/// <summary>
/// Plays the game's sound effects; one object kept across scenes, made on first use.
/// </summary>
public class SoundControl : MonoBehaviour
{
	private static SoundControl _instance;
	public static SoundControl instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("SoundControl");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundControl>();
			}
			return _instance;
		}
	}

	private AudioSource m_AudioSource;

	/// <summary>
	/// The clip Resources holds under the sound's name, played once, only while game sound is on.
	/// </summary>
	public void PlaySound(SoundEnum sound)
	{
		if (!GameConfig.GameSoundOpen)
			return;

		if (m_AudioSource == null)
			m_AudioSource = gameObject.AddComponent<AudioSource>();
		AudioClip clip = Resources.Load(sound.ToString(), typeof(AudioClip)) as AudioClip;
		if (clip != null)
			m_AudioSource.PlayOneShot(clip);
	}
}
