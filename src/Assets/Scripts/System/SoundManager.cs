/*
 * A lazily created singleton that plays music and effects through AudioSource components added to
 * its own GameObject. Initialize runs its body once, adding one music source, one effect source
 * per sound index and a pool of ten sources sharing one fairy attack clip; the other methods rely
 * on these arrays. Effect clips load from Resources the first time they play, and music reloads
 * only when the track changes. DataManager's BGM and sound flags gate playback.
 */
using UnityEngine;

namespace HDSound
{
	public class SoundManager : MonoBehaviour {

	private static SoundManager	_instance = null;

	public static SoundManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

				if (_instance == null)
				{
					GameObject container = new GameObject("SoundManager");
					DontDestroyOnLoad (container);
					_instance = container.AddComponent<SoundManager>();
				}
			}

			return _instance;
		}
	}
	/// <summary>
	/// Indexed by (int)eSound, the same index used into soundFileName, so the enum order must match
	/// that array.
	/// </summary>
	public AudioSource[] m_AudioSource;
	public AudioSource m_AudioBGM;
	public AudioSource[] m_FiaryAttackSound;
	/// <summary>
	/// Next slot of the fairy attack pool, wrapping from 9 back to 0.
	/// </summary>
	int FiaryAttackIndex=0;
	bool InitFlag;
	/// <summary>
	/// The track now loaded; StopBGM resets it to None so the next PlayBGM reloads.
	/// </summary>
	eSound m_eNowBGM;

	/// <summary>
	/// Resources paths, 35 entries, one per effect source.
	/// </summary>
	private string[] soundFileName = {
		"Sound/title",
		"Sound/bgm1",
		"Sound/bgm2",
		"Sound/buttonclick",
		"Sound/hero_attack1",
		"Sound/hero_attack2",
		"Sound/hero_rightrun",
		"Sound/hero_leftrun",
		"Sound/Monster_damage1",
		"Sound/Monster_damage2",
		"Sound/hero_die",
		"sound/item_drop",
		"sound/item_get",
		"sound/gold_big",
		"sound/gold_small",
		"sound/gold_get",
		"sound/achievement_complete",
		"sound/reward_get",
		"sound/SFX_Buff_01",
		"sound/SFX_Buff_02",
		"sound/SFX_Button_Press",
		"sound/SFX_DaggerAttack_01",
		"sound/SFX_Explode_09",
		"sound/SFX_Hit_09",
		"sound/SFX_PickItem_03",
		"sound/SFX_Recovery_02",
		"sound/SFX_Song_02",
		"sound/SFX_Spawn_01",
		"sound/SFX_Buff_03",
		"sound/SFX_Charge_02",
		"sound/SFX_Explode_10",
		"sound/SFX_Explode_11",
		"sound/SFX_Boost_01",
		"sound/Count",
	

		"sound/FairyAttackSound2_1"
	};

	public void Initialize() {
		// The guard stops repeated calls from adding more components.
		if (!InitFlag) {
						m_AudioSource = new AudioSource[35];

						m_AudioBGM = gameObject.AddComponent<AudioSource> ();

						for (int i = 0; i < 35; ++i) {

								m_AudioSource [i] = gameObject.AddComponent<AudioSource> ();
						}
						m_FiaryAttackSound = new AudioSource[10];
						for(int i=0; i<10; i++) {
							m_FiaryAttackSound[i]= gameObject.AddComponent<AudioSource> ();
							if(i==0)
							{
								m_FiaryAttackSound[i].clip =(AudioClip)Resources.Load("sound/FiaryAttackSound1_1");

							}
							else
							{
								// Slots 1 to 9 reuse the clip loaded for slot 0, so it is loaded
								// once.
								m_FiaryAttackSound[i].clip = m_FiaryAttackSound[0].clip;
							}
						}
						InitFlag = true;
				}

	}

	public void PlayBGM(eSound BGMIndex)
	{
		// With music turned off this returns without stopping a track already playing.
		if (!DataManager.instance.m_bBGMFlag)
						return;
		// While bgm1 plays, PlayBGM(bgm1) returns without restarting it, and PlayBGM(bgm2) loads
		// the new clip and restarts.
		if (m_AudioBGM.clip == null || m_eNowBGM != BGMIndex) {
						m_AudioBGM.clip = (AudioClip)Resources.Load (soundFileName[(int)BGMIndex]);
				m_eNowBGM = BGMIndex;

				} else if (m_AudioBGM.clip != null && m_eNowBGM == BGMIndex) {
						return;
				}
		m_AudioBGM.loop = true;
		m_AudioBGM.volume = 0.2f;
		m_AudioBGM.Play ();
	}
	public void StopBGM()
	{
		m_AudioBGM.Stop ();
		m_eNowBGM = eSound.None;
	}

	public void PlayFiaryAttackSound(bool loop, float volume=0.6f,float pitch =1f)
	{

		if (!DataManager.instance.m_bSoundFlag)
						return;
		// Round robin over the pool: the eleventh call reuses slot 0, restarting it even if it is
		// still playing.
		m_FiaryAttackSound [FiaryAttackIndex].loop = loop;
		m_FiaryAttackSound [FiaryAttackIndex].volume = volume;
		m_FiaryAttackSound [FiaryAttackIndex].pitch = pitch;
		m_FiaryAttackSound [FiaryAttackIndex].Play ();
		FiaryAttackIndex++;
		if (FiaryAttackIndex >=10) {
						FiaryAttackIndex = 0;
				}
	}

	public void PlaySound(eSound soundIndex, bool loop = false, float volume=0.5f, float pitch=1f)
	{
		if (!DataManager.instance.m_bSoundFlag)
						return;
		// The clip is loaded on first use and stays on that source for later calls.
		if (m_AudioSource [(int)soundIndex].clip == null) {
						m_AudioSource [(int)soundIndex].clip = (AudioClip)Resources.Load (soundFileName [(int)soundIndex]);
				}
		m_AudioSource [(int)soundIndex].loop = loop;
		m_AudioSource [(int)soundIndex].volume = volume;
		m_AudioSource [(int)soundIndex].pitch = pitch;
		m_AudioSource [(int)soundIndex].Play ();

	}

	public void StopSound(eSound soundIndex)
	{
		m_AudioSource [(int)soundIndex].Stop ();
	}
	/// <summary>
	/// Stops all effects and the fairy pool but leaves the music playing.
	/// </summary>
	public void PlaySoundAllStop()
	{
		for (int i=0; i<m_AudioSource.Length; i++)
						m_AudioSource [i].Stop ();
		for (int i=0; i<m_FiaryAttackSound.Length; i++)
			m_FiaryAttackSound [i].Stop ();

	}

	void Start () {
	}
	


	void Update () {
	}
}
}
