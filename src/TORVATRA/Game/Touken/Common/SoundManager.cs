/*
 * Acts as the central sound player and persists across scenes. BGM, SE, voice and a wait sound
 * each own at most one tracked GameObject, while PlaySound adds any number of free sounds to
 * SoundObj. Each sound is a fresh copy of audioObj carrying an AudioSource and a PlayOneShot that
 * plays the clip and destroys the object when done. Update recomputes the isPlaying flags from
 * whether those objects still exist. Initialize must finish before use: it preloads the HeapSounds
 * clips into the pool and loads the volume and mute settings from PlayerPrefs, which SetSoundData
 * writes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using LitJson;

using NCMB ;

using TORVATRA.Game.Media;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Sounds;

namespace TORVATRA.Game.Touken.Common
{
  public class SoundManager : SingletonMonoBehaviour<SoundManager> {

    #region 定数

    /// <summary>
    /// PlayerPrefs keys for the three channel volumes; the mute, push and all-mute flags use
    /// literal keys below.
    /// </summary>
    private const string prefs_music = "MUSIC";
    private const string prefs_se = "SE";
    private const string prefs_voice = "VOICE";

    /// <summary>
    /// Written only on first run, when no saved BGM volume exists yet.
    /// </summary>
    private const float initialVolumeOfBgm = 0.2f; //BGM初期値
    private const float initialVolumeOfSe = 0.33f; //効果音初期値
    private const float initialVolumeOfVoice = 0.5f; //ボイス初期値

    // Ids for AssetPathUtil.GetBGMPath / GetSEPath, e.g. BGM_TOP gives swr_bgm_001.mp3.
    public const int BGM_TOP = 1; //トップBGM
    public const int SE_SELECT = 3; //選択
    public const int SE_PAGER = 4; //ページ送り

    #endregion


    #region 変数

    private GameObject BGMObj;
    private GameObject SeObj;
    private GameObject VoiceObj;
    private GameObject WaitSoundObj;

    /// <summary>
    /// Holds free sounds from PlaySound; PlayOneShot removes its own object when done, and
    /// IsSoundObj drops destroyed entries every frame.
    /// </summary>
    public List<GameObject> SoundObj;

    /// <summary>
    /// Recomputed every frame by IsSoundObj, so setting these by hand lasts only until the next
    /// Update.
    /// </summary>
    public bool isPlayingBGM;
    public bool isPlayingSE;
    public bool isPlayingVoice;
    public bool isPlayingWait;
    public bool isPlayingSounds;

    /// <summary>
    /// PlayOneShot reads these volume and mute fields every frame, so changing them affects sounds
    /// already playing.
    /// </summary>
    [Range(0f, 1f)][SerializeField] public float BGMVolume;
    public bool BGMMute;
    [Range(0f, 1f)][SerializeField] public float SEVolume;
    public bool SEMute;
    [Range(0f,1f)][SerializeField] public float VoiceVolume;
    public bool VoiceMute;
    public bool FreeVoice;
    public bool MuteAll;
    public bool PushSound;

    //オーディオオブジェクト
    public GameObject audioObj;

    /// <summary>
    /// Clip names preloaded from StreamingAssets/Sounds/&lt;name&gt;.mp3 into soundPool; PlaySE
    /// sends these names to the pool.
    /// </summary>
    public List<string> HeapSounds;

    private SoundPool soundPool;

    /// <summary>
    /// BGM volume saved when a fade-out starts and used as the target of the next fade-in.
    /// </summary>
    private float nowVolum;
    #endregion

    void Awake()
    {

         // A second SoundManager removes only this component, not its GameObject, and skips setup,
         // so the first instance found stays in use.
         if (this != SoundManager.Instance)
         {

            GameObject.Destroy(this);
            return;
         }

        DontDestroyOnLoad(gameObject);

        SoundObj = new List<GameObject>();

    }

    void Update()
    {
        IsSoundObj();
    }

    public IEnumerator Initialize()
    {

        // Pool loading finishes before settings are read.
        yield return StartCoroutine(LoadSoundFileToPool());

        // The BGM volume key serves as the first-run marker; when it is absent, every default is
        // written at once.
        if (!PlayerPrefs.HasKey(prefs_music))
        {
            SetPrefsData();
        }

        GetPrefsData();
        yield break;
    }

    private void SetPrefsData()
    {

        PlayerPrefs.SetFloat(prefs_music, initialVolumeOfBgm);
        PlayerPrefs.SetFloat(prefs_se, initialVolumeOfSe);
        PlayerPrefs.SetFloat(prefs_voice, initialVolumeOfVoice);

        PlayerPrefs.SetString("MUSICMUTE", "false");
        PlayerPrefs.SetString("SEMUTE", "false");
        PlayerPrefs.SetString("VOICEMUTE", "false");

        PlayerPrefs.SetString("FREEVOICE", "false");

        PlayerPrefs.SetString("ALLSOUND", "false");

        PlayerPrefs.SetString("PUSH", "false");

        PlayerPrefs.Save();
    }

    private void GetPrefsData()
    {

        // Stored flags go through toBooleanPref, so only the exact text "True" reads as true; the
        // lowercase defaults read as false.
        PushSound = toBooleanPref(PlayerPrefs.GetString("PUSH"));

        FreeVoice = toBooleanPref(PlayerPrefs.GetString("FREEVOICE"));

        MuteAll = toBooleanPref(PlayerPrefs.GetString("ALLSOUND"));

        // With all sound muted, the three channel mute prefs are overwritten with "True" before
        // being read, so each channel loads as muted.
        if (MuteAll) {
            PlayerPrefs.SetString("MUSICMUTE", MuteAll.ToString());
            PlayerPrefs.SetString("SEMUTE", MuteAll.ToString());
            PlayerPrefs.SetString("VOICEMUTE", MuteAll.ToString());
        }

        BGMVolume = PlayerPrefs.GetFloat(prefs_music);
        SEVolume = PlayerPrefs.GetFloat(prefs_se);
        VoiceVolume = PlayerPrefs.GetFloat(prefs_voice);

        //消音処理
        BGMMute = toBooleanPref(PlayerPrefs.GetString("MUSICMUTE"));
        SEMute = toBooleanPref(PlayerPrefs.GetString("SEMUTE"));
        VoiceMute = toBooleanPref(PlayerPrefs.GetString("VOICEMUTE"));



    }


    /***BGM再生***/
    public void PlayBGM(AudioClip clip)
    {

        // Requesting the BGM already playing, matched by clip name, leaves it running without a
        // restart.
        if (isPlayingBGM) {

            //再生中のBGMを取得
            AudioSource audio = BGMObj.GetComponent<AudioSource>();

            if (BGMObj != null && audio.clip != null) {
                //同じなら処理中止
                if (clip.name == audio.clip.name) {
                    return;
                }
                //破棄
                 DestroiedSoundObj(isPlayingBGM, BGMObj);
            }
        }

        // A null clip returns here, after any different BGM has already been stopped.
        if (IsClip(clip))
        {
            return;
        }

        isPlayingBGM = true;

        // BGM is the only channel created looping, so it plays until it is stopped or replaced.
        BGMObj = SetSound(clip, "PlayOneShot(BGM)", BGMMute, BGMVolume, true, "BGM");

    }
    
    /***SE再生***/
    public void PlaySE(AudioClip clip)
    {

        // The previous SE is stopped on every call, even when the new clip goes to the pool or is
        // null.
        DestroiedSoundObj(isPlayingSE, SeObj);

        if (IsClip(clip))
        {
            return;
        }

        // Clips named in HeapSounds go through the preloaded pool instead of a new object; a
        // muted SE skips pool playback.
        for (int i = 0; i < HeapSounds.Count; i++) {

            if (HeapSounds[i] == clip.name) {

                if (!SEMute && !MuteAll) {
                    soundPool.play(HeapSounds[i], SEVolume, false);
                }
                return;
            }
        }

        // Pooled clips never reach this point, so SeObj tracks only object-based SE.
        isPlayingSE = true;

        SeObj = SetSound(clip, "PlayOneShot(SE)", SEMute, SEVolume, false, "SE");
    }
    
    /***Voice再生***/
    public void PlayVoice(AudioClip clip)
    {

        // Each new voice replaces the one still playing.
        DestroiedSoundObj(isPlayingVoice, VoiceObj);

        if (IsClip(clip))
        {
            return;
        }

        isPlayingVoice = true;

        VoiceObj = SetSound(clip, "PlayOneShot(Voice)", VoiceMute, VoiceVolume, false, "VOICE");

    }

    /***ボイス待機音***/
    public void PlayWaitSound(AudioClip clip, bool waitFlag, string type)
    {

        // With waitFlag true, a wait sound already playing is kept and the new request is ignored;
        // with false, it is replaced.
        if (isPlayingWait) {

            if (waitFlag) {
                return;
            }
        }

        if (isPlayingWait && !waitFlag) {
            DestroiedSoundObj(isPlayingWait, WaitSoundObj);
        }

        if (IsClip(clip))
        {
            return;
        }

        // The wait sound takes the mute and volume of the channel named by type; any other type
        // creates no object.
        isPlayingWait = true;

        if (type == "BGM")
        {
            WaitSoundObj = SetSound(clip, "PlayOneShot(WaitSound)", BGMMute, BGMVolume, false, type);
        }
        else if (type == "SE")
        {
            WaitSoundObj = SetSound(clip, "PlayOneShot(WaitSound)", SEMute, SEVolume, false, type);
        }
        else if (type == "VOICE")
        {
            WaitSoundObj = SetSound(clip, "PlayOneShot(WaitSound)", VoiceMute, VoiceVolume, false, type);
        }
    }

    /***個別再生***/
    public void PlaySound(AudioClip clip,string type)
    {

        if (IsClip(clip))
        {
            return;
        }

        // Free sounds never replace each other; each new object is appended to SoundObj so
        // StopSound can find it.
        isPlayingSounds = true;

        if (type == "BGM")
        {
            GameObject SoundsObj = SetSound(clip, "PlaySound", BGMMute, BGMVolume, true, type);

            if (SoundsObj != null) {
                SoundObj.Add(SoundsObj);
            }
        }
        else if (type == "SE")
        {
            GameObject SoundsObj = SetSound(clip, "PlaySound", SEMute, SEVolume, false, type);

            if (SoundsObj != null) {
                SoundObj.Add(SoundsObj);
            }
        }
        else if (type == "VOICE")
        {
            GameObject SoundsObj = SetSound(clip, "PlaySound", VoiceMute, VoiceVolume, false, type);

            if (SoundsObj != null)
            {
                SoundObj.Add(SoundsObj);
            }
        }
    }


    //個別停止
    public void StopBGM()
    {
        DestroiedSoundObj(isPlayingBGM, BGMObj);
    }

    public void StopSE()
    {
        DestroiedSoundObj(isPlayingSE, SeObj);
    }

    public void StopVoice()
    {
        DestroiedSoundObj(isPlayingVoice, VoiceObj);
    }

    //戦闘専用アクセス付きボイス 停止
    public void StopCustomVoice()
    {
        DestroiedSoundObj(isPlayingWait, WaitSoundObj);
    }

    //全サウンド停止
    public void StopSound(string soundName = null)
    {

	    // With a name, only the first match is stopped and the method returns; null entries are
	    // skipped, and an unmatched name stops nothing.
	    if (soundName != null) {

	        foreach (GameObject obj in SoundObj) {

		        if (obj == null) {
		            continue;
		        }

		        if (obj.name.Contains(soundName)) {

			    DestroiedSoundObj(true, obj);
		            return;
		        }
	        }
	        return;
	    }

	    // Without a name, every free sound is stopped and the list is emptied; DestroiedSoundObj
	    // skips entries already destroyed.
	    foreach (GameObject obj in SoundObj) {

		    DestroiedSoundObj(true, obj);
	    }

	    SoundObj.Clear();
    }

    /// <summary>
    /// SE played from the pool are not affected, since none of these calls reach soundPool.
    /// </summary>
    public void StopAllSound()
    {

        StopBGM();
        StopSE();
        StopVoice();
        StopCustomVoice();
        StopSound();
    }

    private GameObject SetSound(AudioClip clip, string tagName, bool typeMute, float typeVolume, bool loopFlag, string type )
    {
        // Each sound gets a new copy of the audioObj prefab, so audioObj must be assigned before
        // any play call.
        GameObject audio = Instantiate(audioObj); // AudioSourceの作成
        // StopSound(name) matches against this name, so a clip named "battle" yields
        // "battle.unity3d" and is found by "battle".
        audio.name = clip.name + ".unity3d";
        // The tag lets other code find the object: the fade methods look up "PlayOneShot(BGM)",
        // and PlayOneShot removes "PlaySound" objects from SoundObj. Each tag must be defined in
        // the project's tag list.
        audio.tag = tagName;
        AudioSource _audio = audio.AddComponent<AudioSource>();// AudioSourceをAddComponenetで追加して設定
        _audio.playOnAwake = false;
        _audio.loop = loopFlag;
        PlayOneShot myPlaySE = audio.AddComponent<PlayOneShot>();
        // Mute and volume are set before playback starts, so the first frame already uses them;
        // MuteAll can only add mute.
        _audio.mute = typeMute;

        if(MuteAll){
            _audio.mute = MuteAll;
        }

        _audio.volume = typeVolume;
        _audio.clip = clip;
        // Starts the clip through the object's own coroutine, which also destroys the object when
        // playback ends.
        myPlaySE.Play(type);

        return audio;
    }

    public IEnumerator SoundRefresh()
    {
        yield break;
    }

    /***旧サウンドオブジェクト取得***/
    public IEnumerator SceneNewOrOldSoundCheck()
    {

        // Waits frame by frame until SE, voice, wait and free sounds have all ended; BGM is not
        // waited on, and a looping free BGM keeps this waiting until it is stopped.
        while(isPlayingSE){
            yield return null;
        }

        while(isPlayingVoice){
            yield return null;
        }

        while(isPlayingWait){
            yield return null;
        }

        while(isPlayingSounds){
            yield return null;
        }

        yield break;
    }


    private void DestroiedSoundObj(bool isPlaying, GameObject soundObj)
    {

        // Does nothing when the channel is flagged idle or its object is already gone.
        if (!isPlaying || IsDestroiedObject(soundObj)) {

          return;
        }

        // Stopping first silences the clip at once; the destroy coroutine then runs on this
        // manager, not on the sound object.
        soundObj.GetComponent<AudioSource>().Stop();

        StartCoroutine (soundObj.GetComponent<PlayOneShot>().Destroy ());

    }

    private void IsSoundObj()
    {
        // Each channel flag is true exactly while its object exists; a destroyed object's
        // reference is reset to null.
        if (IsDestroiedObject(BGMObj)) {

            isPlayingBGM = false;
            BGMObj = null;
        }
        else {
            isPlayingBGM = true;
        }

        if (IsDestroiedObject(SeObj)) {

            isPlayingSE = false;
            SeObj = null;
        }
        else {
            isPlayingSE = true;
        }

        if (IsDestroiedObject(VoiceObj)) {

            isPlayingVoice = false;
            VoiceObj = null;
        }
        else {
            isPlayingVoice = true;
        }

        if (IsDestroiedObject(WaitSoundObj)) {

            isPlayingWait = false;
            WaitSoundObj = null;
        }
        else {
            isPlayingWait = true;
        }


        // Destroyed entries are removed from SoundObj, so the flag turns false once none remain.
        SoundObj.RemoveAll(o => IsDestroiedObject(o));
        isPlayingSounds = SoundObj.Count != 0;
    }

    /***文字列boolean判定***/
    public bool toBooleanPref (string flag) {

		// Any value other than the exact text "True", including "true", empty or null, returns
		// false.
		bool btmp = false;

		if(flag == "True"){  //文字列で判定
			btmp = true;
		}else if(flag == "False"){ //文字列で判定
			btmp = false;
		}
		return btmp;
    }

	private bool IsClip(AudioClip clip)
	{
		// True means there is no clip, and every caller returns at that point.
		if (clip == null)
		{
			return true;
		}

		return false;
	}


	//ゲームオブジェクトがDestroyによって破棄されたかどうかチェック
	public bool IsDestroiedObject(GameObject obj)
	{

		// Unity's == reports destroyed objects as null, so this returns true both for null
		// references and for objects already destroyed.
		try {
			return (obj == null) ? true : false;
		}
		catch (NullReferenceException ex) {

			return true;
		}
		catch (MissingReferenceException ex) {
			// オブジェクトが破棄されている場合
			return true;
		}
	}

    public void SetSoundData()
    {

        PlayerPrefs.SetFloat(prefs_music, BGMVolume);
        PlayerPrefs.SetFloat(prefs_se,SEVolume);
        PlayerPrefs.SetFloat(prefs_voice,VoiceVolume);

        PlayerPrefs.SetString("FREEVOICE", FreeVoice.ToString());

        PlayerPrefs.SetString("ALLSOUND", MuteAll.ToString());

        // With all sound muted, each channel mute pref is saved as "True" while the channel fields
        // keep their values, so every channel loads muted on the next start.
        if (MuteAll) {
            PlayerPrefs.SetString("MUSICMUTE", MuteAll.ToString());
            PlayerPrefs.SetString("SEMUTE", MuteAll.ToString());
            PlayerPrefs.SetString("VOICEMUTE", MuteAll.ToString());
        }
        else {
            PlayerPrefs.SetString("MUSICMUTE", BGMMute.ToString());
            PlayerPrefs.SetString("SEMUTE", SEMute.ToString());
            PlayerPrefs.SetString("VOICEMUTE", VoiceMute.ToString());
        }

        //プッシュ設定
        PlayerPrefs.SetString("PUSH", PushSound.ToString());

        // The push service is told "0" when push sound is on and "1" when it is off.
        if (PushSound) {
            //boolean型をstring型に変換して送る
            SingletonMonoBehaviour<NCMBSettings>.Instance.PushSetting("0");
        }
        else {
            SingletonMonoBehaviour<NCMBSettings>.Instance.PushSetting("1");
        }

        // Save writes all of the above to disk at once.
        PlayerPrefs.Save();
    }

    /***BGMフェードアウト***/
    public void BGMFadeOut()
    {
        StartCoroutine(BGMFadeOutStart());
    }

    public IEnumerator BGMFadeOutStart()
    {
        // Only the first object tagged as BGM is looked up; without one, the fade changes nothing.
        GameObject seObj = GameObject.FindWithTag("PlayOneShot(BGM)");
        // Saved before the BGM check, so the next fade-in aims at this value.
        nowVolum = BGMVolume;

        if(seObj == null){
            yield break;
        }
        // Each frame lowers the volume by the elapsed seconds. From 0.2 at 60 frames per second,
        // about 0.017 per frame, the volume turns negative after roughly 12 frames and is then
        // clamped to 0.
        while(BGMVolume/2 >= 0){

            BGMVolume -= Time.deltaTime;
            yield return null;
        }

        BGMVolume = 0;

    }
    /***BGMフェードイン***/
    public void BGMFadeIn()
    {
        StartCoroutine(BGMFadeInStart());
    }

    public IEnumerator BGMFadeInStart()
    {
        GameObject seObj = GameObject.FindWithTag("PlayOneShot(BGM)");

        if(seObj == null){
            yield break;
        }

        // Rises by the elapsed seconds each frame until it passes the saved volume, then is set to
        // exactly that volume.
        while(BGMVolume <= nowVolum){
            BGMVolume += Time.deltaTime;
            yield return null;
        }

        BGMVolume = nowVolum;

    }

    /***サウンド個別データロード***/
    private IEnumerator LoadSoundFileToPool()
    {

        // The pool gets one slot per preloaded name.
        soundPool = TORVATRA.Game.Media.SoundPool.getInstance(HeapSounds.Count);

        // The counter is a one-element list so that each SoundLoad coroutine can increment a
        // shared value; iterator methods cannot take ref parameters.
        List<int> SoundCount = new List<int>();
        SoundCount.Add(0);

        for (int i = 0; i < HeapSounds.Count; i++)
        {
            // All loads start at once and run in parallel.
            StartCoroutine(SoundLoad(HeapSounds[i], SoundCount));
        }

        while (true)
        {
            // Finishes once every load has counted itself; an empty HeapSounds finishes on the
            // first check because 0 equals 0.
            if (SoundCount[0] == HeapSounds.Count) {

                SoundCount.Clear();

                yield break;
            }

            yield return null;
        }
    }

    private IEnumerator SoundLoad(string soundName, List<int> soundCount)
    {

        string path = Application.streamingAssetsPath + "/Sounds/" + soundName + ".mp3";
        // WWW reads the bundled file, then the bytes are copied to the temporary cache so the pool
        // can load them from an ordinary file path.
        WWW request = new WWW(path);

        yield return request;

        string cachePath = Application.temporaryCachePath + "/" + soundName + ".mp3";

        System.IO.File.WriteAllBytes(cachePath, request.bytes);

        soundPool.load(soundName, cachePath);

        // Counted only after the pool load call returns.
        soundCount[0]++;

    }

}
}
