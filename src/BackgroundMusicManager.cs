/*
 * Plays a two-part track for a level: a prelude once, then a looping body. Mute mode, read in
 * Awake, turns every public method into a no-op. Update watches for the prelude to end and then
 * starts the body. Other methods mute or unmute this source or a separate object tagged "BgMusic".
 */
using UnityEngine;

public class BackgroundMusicManager : MonoBehaviour {

	private string[] bgMusics;
	private bool hasInit;
	private bool isMuteMode;
	private int playIndex;
	private AudioClip backgroundMusicClip;

	// Read in Awake, before any other script's Start can call InitBackgroundMusic.
	void Awake () {
		isMuteMode = GlobalGameManager.Instance.IsMuteMode;
	}
	
	// Update is called once per frame
	void Update () {
		// playIndex is 1 only after the prelude has started; once the body starts, playIndex
		// becomes 2 and the AudioSource's loop takes over.
		if(hasInit&&!audio.isPlaying){
			//repeat play
			if(playIndex==1){
				AutoPlayBackgroundMusic();
			}
		}
	}

	public void InitBackgroundMusic(int gameLevel){
		if(!isMuteMode){
			bgMusics=GetBackgroundMusics(gameLevel);
			AutoPlayBackgroundMusic();
			hasInit=true;
		}
	}

	private void AutoPlayBackgroundMusic(){
		string bgFileName=bgMusics[playIndex];
		if(!string.IsNullOrEmpty(bgFileName)){
			backgroundMusicClip=Resources.Load<AudioClip>("Backgrounds/Music/"+bgFileName);
			// A missing clip only logs a warning; the null clip is still assigned and playIndex
			// still advances.
			if(backgroundMusicClip==null){
				DORVARA.LogUtil.LogWarning("Not found this audio clip: "+bgFileName);
			}

			audio.clip=backgroundMusicClip;
			if(playIndex==0){
				//prelude loop = false;
				audio.loop=false;
			}else if(playIndex==1){
				//body loop = true;
				audio.loop=true;
			}
			audio.Play();
			
			if(DORVARA.Config.IsDebugMode()){
				Debug.Log("Now Playing "+bgFileName);
			}
			playIndex++;
		}else{
			Debug.LogWarning("Not Found Background Music Name!");
		}
		
	}

	private string[] GetBackgroundMusics(int gameLevel){
		// In endless mode both slots use one name; other levels read the names from the
		// ChapterInfo with that ID.
		string[] bgNames=new string[2];//0:prelude 1:body
		if(gameLevel==GlobalDefine.ENDLESS_MODE_CHAPTER_ID){
			bgNames[0]="Endless";
			bgNames[1]="Endless";
		}else{
			ChapterInfosManager chapterManager=ChapterInfosManager.GetInstance();
			ChapterInfo chapter = chapterManager.GetConfigByID(gameLevel);
			bgNames[0]=chapter.Prelude;
			bgNames[1]=chapter.BodyMusic;
		}			
		
		return bgNames;
	}
	

	/// <summary>
	/// Muting rather than stopping lets playback keep advancing while silent.
	/// </summary>
	public void StopBackgroundMusic(){
		if(!isMuteMode){
			audio.mute=true;
		}
	}

	/// <summary>
	/// Starts playback only if nothing is playing; in both cases it unmutes.
	/// </summary>
	public void PlayBackgroundMusic(){
		if(!isMuteMode){
			if(!audio.isPlaying){
				audio.Play();
				audio.mute=false;
			}else{
				audio.mute=false;
			}
		}
	}

	/// <summary>
	/// Acts on the separate object tagged "BgMusic", not on this object's AudioSource.
	/// </summary>
	public void MuteMenuBackgroundAudio(){
		if(!isMuteMode){
			GameObject go=GameObject.FindGameObjectWithTag("BgMusic");
			if(go!=null){
				AudioSource source=go.GetComponent<AudioSource>();
				source.mute=true;
			}else{
				Debug.LogError("Cannot find BgMusic object");
			}
		}
	}

	public void PlayMenuBackgroundAudio(){
		if(!isMuteMode){
			GameObject go=GameObject.FindGameObjectWithTag("BgMusic");
			if(go!=null){
				AudioSource source=go.GetComponent<AudioSource>();
				source.mute=false;
			}else{
				Debug.LogError("Cannot find BgMusic object");
			}
		}
	}
}
