/*
 게임 사운드를 관리해주는 스크립트
 */

using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	
	/// <summary>
	/// Lazily resolves the single instance: it first looks for an existing component in the scene,
	/// otherwise it instantiates the Resources prefab, renames it and marks it DontDestroyOnLoad so
	/// it survives scene changes.
	/// </summary>
	public static SoundManager instance {
		get {
			if (_instance == null){
				
				_instance = FindObjectOfType(typeof(SoundManager))as SoundManager;
				if (_instance == null) {
					
					GameObject container = Instantiate(Resources.Load("prefab/UI/SoundManager",typeof(GameObject)))as GameObject;
					container.name = "SoundManager";
					DontDestroyOnLoad(container);
	
					_instance = container.GetComponent<SoundManager>() ;
				}
			}
			

			return _instance;
		}
	}
	
	private static SoundManager _instance;
	
	public AudioClip[] bgmList;
	public AudioClip[] effList;
	
	private AudioSource sceneAudio_eff;
	private AudioSource sceneAudio_bgm;
	
	public string lastBGM = "bgm1";

	private float bgmGain = 0.3f;


	//세팅된 오디오 컨퍼넌트에 접근
	void Awake()
	{
		// Replaces the 0.3 field initializer, so music plays at 0.6 of the effect volume; effects
		// use the AudioSource already on the object, and music gets a second one added here.
		bgmGain = 0.6f;
		sceneAudio_eff = transform.GetComponent<AudioSource>();
		sceneAudio_bgm = transform.gameObject.AddComponent<AudioSource>();
		
	}



	/// <summary>
	/// Returns the first clip whose name matches, or null if none does.
	/// </summary>
	public AudioClip GetBgmClip(string name)
	{
		AudioClip clip = null;
		for(int i = 0; i < bgmList.Length ;i ++)
		{
			if(bgmList[i].name == name)
			{
				clip = bgmList[i];
				break;
			}
		}
		
		return clip;
	}
	
	//연계된 이팩트음을 플레이한다.
	public void PlayEffSound(string name)
	{
		
		if( InstanceDataManager.soundOn == 0)
			return;
		
		AudioClip clip = null;
		for(int i = 0; i < effList.Length ;i ++)
		{
			if(effList[i].name == name)
			{
				clip = effList[i];
				break;
			}
		}
		
		sceneAudio_eff.PlayOneShot(clip);
	}
	
	public void StopEffSound()
	{
		sceneAudio_eff.Stop();
	}

	//배경음을 플레이한다.
	public void PlayBgmSound(string name)
	{
		// lastBGM is stored before the sound-off check, so SetSoundOnOff can resume the requested
		// track later.
		lastBGM = name;
		if( InstanceDataManager.soundOn == 0)
			return;
		
		// Asking for the track that is already loaded returns early instead of restarting it.
		if(sceneAudio_bgm.clip != null)
		{
			if(name == sceneAudio_bgm.clip.name)
			{
				return;
			}
		}
		AudioClip clip = null;
		for(int i = 0; i < bgmList.Length ;i ++)
		{
			if(bgmList[i].name == name)
			{
				clip = bgmList[i];
				break;
			}
		}
		
		sceneAudio_bgm.clip = clip;
		sceneAudio_bgm.loop = true;
		sceneAudio_bgm.volume = sceneAudio_eff.volume * bgmGain;
		sceneAudio_bgm.Play();
	}
	
	public void StopBgmSound()
	{
		sceneAudio_bgm.Stop();
		// Clearing the clip lets a later PlayBgmSound of the same name start again instead of
		// hitting the early return.
		sceneAudio_bgm.clip = null;
	}
	 
	
	public void SetVolume(float val)
	{
		sceneAudio_eff.volume = val;
		sceneAudio_bgm.volume = val * bgmGain;
	}
	
	public float GetVolume()
	{
		return sceneAudio_eff.volume;
	}

	public void SetSoundOnOff( GameObject btnObj )
	{
		if( InstanceDataManager.soundOn == 0 ){
			InstanceDataManager.soundOn = 1;
			instance.PlayBgmSound( lastBGM );
			btnObj.GetComponent<UISprite>().GrayScale(false);
		}else{
			InstanceDataManager.soundOn = 0;
			instance.StopBgmSound();
			btnObj.GetComponent<UISprite>().GrayScale(true);
		}

		// The setting is stored under a key built from the account nickname, so each user on the
		// device keeps their own choice.
		PlayerPrefs.SetInt( InstanceDataManager.userAccountData.nick + "_soundOn", InstanceDataManager.soundOn);
	}
}
