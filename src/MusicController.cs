/*
 * Keeps one persistent music player alive across scene loads and picks a looping clip for each
 * scene. Only the first instance survives Start, guarded by a static flag. After that, each scene
 * load or UpdateMusic call plays the main-room or search-room clip at full volume, or stops
 * playback when the static musicEnabled flag is off.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	public  AudioClip mainRoomClip;
	public  AudioClip searchRoomClip;

	AudioSource source;

	public static bool musicEnabled;

	private static bool started = false;

	void Start()
    {
		if(!started)
		{
		started = true;
		DontDestroyOnLoad(gameObject);
		source = this.GetComponent<AudioSource>();
		// Applies music for the scene that is already open at startup.
		OnLevelWasLoaded(0);}
		else{
			Destroy(gameObject);
		}
	}
	
	void OnLevelWasLoaded(int lvl)
    {
        UpdateMusic();
	}

    public void UpdateMusic()
    {
        if (musicEnabled)
        {
            if (!source) source = this.GetComponent<AudioSource>(); 
            
            // Play restarts the clip on every call, even if the same clip was already playing.
            if (Utility.StringEqualsAny(Application.loadedLevelName, "MainRoom", "MainRoomHD", "MainRoomHD_OldGame", "MainRoom_OldGame"))
            {
                source.volume = 1;
                source.loop = true;
                source.clip = mainRoomClip;
                source.Play();


            }
            else
            {
                source.volume = 1;
                source.loop = true;
                source.clip = searchRoomClip;
                source.Play();
            }
        }
        else
        {
            if (!source) source = this.GetComponent<AudioSource>();
            if (source != null && source.isPlaying)
            {
                source.Stop();
            }
        }
    }

	void Update()
    {
	
	}

    private static MusicController _inst = null;
    public static MusicController Instance
    {
		get 
        {
            if (!_inst)
            {
                _inst = GS.FindObj<MusicController>();
            }

            return _inst;
        }
    }
}
