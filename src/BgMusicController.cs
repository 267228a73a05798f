/*
 * Keeps one background-music object alive across scenes and toggles its mute state. The first
 * instance to wake instantiates the prefab into a static field marked DontDestroyOnLoad, and later
 * instances reuse it. Each instance applies GlobalGameManager's mute mode, restarts playback and
 * subscribes to the toggle notification. TurnMusicHandler flips mute, stores the result in
 * GlobalGameManager and posts the sound-button update notification.
 */
using UnityEngine;

public class BgMusicController : MonoBehaviour 
{

	/// <summary>
	/// Shared by every controller, so reloading a scene does not spawn a second music player.
	/// </summary>
	private static GameObject bgMusicObj;

	public GameObject bgMusicPrefab;

	
	/// <summary>
	/// Same string as the TurnMusicHandler method name; this is the name registered with
	/// NotificationCenter in Awake.
	/// </summary>
	public static string TURN_MUSIC_NOTIFICATION = "TurnMusicHandler";

    public GameObject BgMusicObj
    {
        get { return BgMusicController.bgMusicObj; }
    }

    private AudioSource source;

    void Awake()

	{
        
		if (bgMusicObj == null){
            
			bgMusicObj = Instantiate (bgMusicPrefab) as GameObject;
			DontDestroyOnLoad (bgMusicObj);
		}


        source = bgMusicObj.GetComponent<AudioSource>();
        source.volume = NGUITools.soundVolume;

		if (GlobalGameManager.Instance.IsMuteMode)
        {
            source.mute = true;
            NGUITools.soundVolume = 0f;
		}
        else
        {
            source.mute = false;
            NGUITools.soundVolume = 1f;
            source.volume = 1f;
        }

		
		StartPlay ();

		NotificationCenter.DefaultCenter.AddObserver(this,TURN_MUSIC_NOTIFICATION);
	}

	public void StartPlay()
    {
        source.Play();    
	}

	public void StopPlay()
	{
        source.Stop();
	}

	/// <summary>
	/// The toggle is keyed off the source's own mute flag, and the global volume and IsMuteMode are
	/// set to match it.
	/// </summary>
	public void TurnMusicHandler()
    {
        if (source.mute)
        {
            source.mute = false;
            NGUITools.soundVolume = 1f;
            source.volume = 1f;

			GlobalGameManager.Instance.IsMuteMode = false;

        }
        else
        {

            source.mute = true;
            NGUITools.soundVolume = 0f;

			GlobalGameManager.Instance.IsMuteMode = true;
			
        }

		NotificationCenter.DefaultCenter.PostNotification(this,SoundButtonController.UPDATE_SOUND_BUTTON_NOTIFICATION);
	}	
		
	
	
}
