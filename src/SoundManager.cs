/*
 * Plays background music, sound effects and voice clips from clip arrays set on the component,
 * through audio sources it adds to its own GameObject in Awake. One looping source carries the
 * music, while pools of sixteen effect sources and sixteen voice sources let short clips overlap.
 * The named Play methods each pass a fixed array index to PlayBGM or PlaySE, which ignore indexes
 * outside the array. Every frame, Update copies the shared SoundVolume settings onto all sources,
 * so changes to those fields take effect on the next frame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	protected static SoundManager instance;

	AudioSource BGMsource;

	public AudioClip[] BGM;
	public AudioClip[] SE;
	public AudioClip[] Voice;

	/// <summary>
	/// Holds the mute flag and per-category volumes that Update applies each frame; Init restores
	/// the same defaults as the field initializers.
	/// </summary>
	public class SoundVolume {
		public bool Mute;
		public float BGM = 0.7f;
		public float Voice = 1.0f;
		public float SE = 0.4f;

		public void Init() {
			BGM = 0.7f;
			Voice = 1.0f;
			SE = 0.4f;
			Mute = false;
		}

		public void setSEVolume(float volume) {
			SE = volume;
		}
	}

	public SoundVolume volume = new SoundVolume();

	/// <summary>
	/// Filled with sources in Awake; sixteen per pool caps how many effects, or voices, can sound
	/// at once.
	/// </summary>
	AudioSource[] SEsources = new AudioSource[16];
	AudioSource[] VoiceSources = new AudioSource[16];

	public void PlayTitleBGM()
	{
		PlayBGM(0);
	}

	public void PlayOpeningBGM()
	{
		PlayBGM(1);
	}

	public void PlayHomeBGM()
	{
		PlayBGM(2);
	}

	public void PlayCardDelBGM()
	{
		PlayBGM(3);
	}

	public void PlayBattleTutorialBGM()
	{
		PlayBGM(4);
	}

	public void PlayBattleNormalBGM()
	{
		PlayBGM(5);
	}

	public void PlayBattleMiddleBossBGM()
	{
		PlayBGM(6);
	}

	public void PlayBattleFinalBossBGM()
	{
		PlayBGM(7);
	}

	public void PlayBattleLastBGM()
	{
		PlayBGM(8);
	}

	public void PlayStoryCastleBGM()
	{
		PlayBGM(9);
	}

	public void PlayStoryBossCastleBGM()
	{
		PlayBGM(10);
	}

	public void PlayStoryDesertBGM()
	{
		PlayBGM(11);
	}

	public void PlayStoryAretiBGM()
	{
		PlayBGM(12);
	}

	public void PlayStoryHokoraBGM()
	{
		PlayBGM(13);
	}

	public void PlayStoryThemeGiwakuBGM()
	{
		PlayBGM(14);
	}

	public void PlayStoryThemeDangerBGM()
	{
		PlayBGM(15);
	}

	public void PlayStoryBossThemeBGM()
	{
		PlayBGM(16);
	}

	public void PlayEndingBGM()
	{
		PlayBGM(17);
	}

	/// <summary>
	/// The effect slots do not follow method order; for example, PlayButton2SE uses 16 while
	/// PlayKillMainPlayerSE uses 12.
	/// </summary>
	public void PlayPushStartSE()
	{
		PlaySE(0);
	}

	public void PlayBattleSE1()
	{
		PlaySE(2);
	}

	public void PlayBattleSE2()
	{
		PlaySE(3);
	}

	public void PlayBattleSE3()
	{
		PlaySE(4);
	}

	public void PlayBattleSE4()
	{
		PlaySE(5);
	}

	public void PlayBattleSE5()
	{
		PlaySE(6);
	}

	public void PlayBattleSE6()
	{
		PlaySE(7);
	}

	public void PlayBattleSE7()
	{
		PlaySE(8);
	}

	public void PlayBattleSE8()
	{
		PlaySE(9);
	}

	public void PlayBattleSE9()
	{
		PlaySE(10);
	}

	public void PlayButtonSE()
	{
		PlaySE(11);
	}

	public void PlayButton2SE()
	{
		PlaySE(16);
	}

	public void PlayCancelButtonSE()
	{
		PlaySE(17);
	}

	public void PlayKillMainPlayerSE()
	{
		PlaySE(12);
	}

	public void PlayKillBossPlayerSE()
	{
		PlaySE(13);
	}

	public void PlayCardGouseiSE()
	{
		PlaySE(14);
	}

	public void PlayTekiWaraiSE()
	{
		PlaySE(15);
	}

	public void PlayGachaHandleSE()
	{
		PlaySE(18);
	}

	public void PlayGouseiSE()
	{
		PlaySE(19);
	}

	public void PlayCoinSE()
	{
		PlaySE(20);
	}

	public void PlayTotugekiSE()
	{
		PlaySE(21);
	}

	public void PlayNigeruSE()
	{
		PlaySE(22);
	}

	public void PlayJinkeiSE()
	{
		PlaySE(23);
	}

	public void PlayBaisokuSE()
	{
		PlaySE(24);
	}

	public void PlayBakuhatuSE()
	{
		PlaySE(25);
	}

	public void PlayNikuTaberuSE()
	{
		PlaySE(27);
	}

	public void PlayHpUpSE()
	{
		PlaySE(26);
	}

	public void PlayCircleSE()
	{
		PlaySE(28);
	}

	public void PlayCicle2SE()
	{
		PlaySE(29);
	}

	public void PlayBossVoiceSE()
	{
		PlaySE(30);
	}
	public void PlayAttackSoard1SE()
	{
		PlaySE(31);
	}

	public void PlayAttackSoard2SE()
	{
		PlaySE(32);
	}
	public void PlayAttackSoard3SE()
	{
		PlaySE(33);
	}
	public void PlayAttackSoard4SE()
	{
		PlaySE(34);
	}
	public void PlayAttackSoard5SE()
	{
		PlaySE(35);
	}
	public void PlayAttackSoard6SE()
	{
		PlaySE(36);
	}
	public void PlayAttacMagic1SE()
	{
		PlaySE(37);
	}
	public void PlayAttacMagic2SE()
	{
		PlaySE(38);
	}
	public void PlayAttacMagic3SE()
	{
		PlaySE(39);
	}
	public void PlayEnemyVoiceSE()
	{
		PlaySE(40);
	}
	public void PlayWinSE()
	{
		PlaySE(41);
	}
	public void PlayLoseSE()
	{
		PlaySE(42);
	}

	public static SoundManager Instance
	{
		get
		{
			// Looks up a SoundManager in the scene on first access and caches it; if none is found
			// it logs an error and returns null.
			if(instance == null)
			{
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

				if (instance == null)
				{
					Debug.LogError("SoundManager Instance Error");
				}
			}

			return instance;
		}
	}

	void Awake()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("SoundManager");
		// When another object tagged "SoundManager" already exists, this copy destroys its
		// GameObject; otherwise it survives scene loads.
		if(obj.Length > 1)
		{
			Destroy(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
		}

		BGMsource = this.gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;

		for(int i=0; i<SEsources.Length; i++)
		{
			SEsources[i] = this.gameObject.AddComponent<AudioSource>();
		}

		for(int i=0; i<VoiceSources.Length; i++)
		{
			VoiceSources[i] = this.gameObject.AddComponent<AudioSource>();
		}
	}

	// Update is called once per frame
	void Update () {
		// Runs every frame across all 33 sources, so values set by BgmVolumeMute or
		// BgmVolumeNormal are also rewritten from the volume fields on the next frame.
		BGMsource.mute = volume.Mute;
		foreach(AudioSource SE in SEsources)
		{
			SE.mute = volume.Mute;
		}
		foreach(AudioSource Voice in VoiceSources)
		{
			Voice.mute = volume.Mute;
		}

		BGMsource.volume = volume.BGM;
		foreach(AudioSource SE in SEsources)
		{
			SE.volume = volume.SE;
		}
		foreach(AudioSource Voice in VoiceSources)
		{
			Voice.volume = volume.Voice;
		}
	}

	public void BgmVolumeMute()
	{
		BGMsource.mute = volume.Mute;
	}

	public void BgmVolumeNormal()
	{
		BGMsource.volume = volume.BGM;
	}

	public void PauseBGM()
	{
		BGMsource.Pause();
	}

	public void RestartBGM()
	{
		BGMsource.UnPause();
	}

	public void PlayBGM(int index)
	{
		if(0>index || BGM.Length <=index)
		{
			return;
		}
		// Asking for the clip already loaded leaves it as is; for example, calling PlayHomeBGM
		// twice plays index 2 once, without restarting it.
		if(BGMsource.clip==BGM[index])
		{
			return;
		}
		BGMsource.Stop();
		BGMsource.clip = BGM[index];
		BGMsource.Play();
	}
	public void StopBGM()
	{
		BGMsource.Stop();
		// Clearing the clip lets a later PlayBGM with the same index start the track again, since
		// the same-clip check compares against it.
		BGMsource.clip=null;
	}

	public void PlaySE(int index)
	{
		if(0>index || SE.Length <=index)
		{
			return;
		}
		// Takes the first source that is not playing; if all sixteen are busy, the request is
		// dropped and nothing playing is cut off.
		foreach (AudioSource source in SEsources)
		{
			if(!source.isPlaying)
			{
				source.clip = SE[index];
				source.Play();
				return;
			}
		}
	}

	public void StopSE()
	{
		foreach (AudioSource source in SEsources)
		{
			source.Stop();
			source.clip = null;
		}
	}

	public void PlayVoice(int index)
	{
		if(0>index || Voice.Length <=index)
		{
			return;
		}
		// Searches the voice pool the same way PlaySE searches the effect pool; none of the named
		// methods here call PlayVoice.
		foreach (AudioSource source in VoiceSources)
		{
			if(!source.isPlaying)
			{
				source.clip = Voice[index];
				source.Play();
				return;
			}
		}
	}

	public void StopVoice()
	{
		foreach (AudioSource source in VoiceSources)
		{
			source.Stop();
			source.clip = null;
		}
	}
}
