using UnityEngine;

/// <summary>
/// Plays the sound effects and the background music; lives across scenes from the title on.
/// Clips are read from Resources/Sound/ by name; a missing clip plays nothing.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager m_instance;
	public static AudioManager Instance
	{
		get { return m_instance; }
	}

	private AudioSource m_sfx;
	private AudioSource m_bga;

	void Awake()
	{
		m_instance = this;
		DontDestroyOnLoad(gameObject);
		m_sfx = gameObject.AddComponent<AudioSource>();
		m_bga = gameObject.AddComponent<AudioSource>();
		m_bga.loop = true;
		m_bga.clip = Resources.Load("Sound/bgm", typeof(AudioClip)) as AudioClip;
		m_bga.Play();
	}

	public void PlayWave(string strName, float volume)
	{
		PlayAudioClip(Resources.Load("Sound/" + strName, typeof(AudioClip)) as AudioClip, volume);
	}

	public void PlayAudioClip(AudioClip clip, float volume = 1f)
	{
		if(clip != null)
			m_sfx.PlayOneShot(clip, volume);
	}

	public void PauseBGA()
	{
		m_bga.Pause();
	}

	public void ResumeBGA()
	{
		m_bga.UnPause();
	}
}
