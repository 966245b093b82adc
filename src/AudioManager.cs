using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent audio singleton. Builds one sound effect source and three music sources at runtime:
/// main and cross, which loop, and an intro that plays once.
/// </summary>
public class AudioManager : MonoBehaviour
{
    //Unique instance
    public static AudioManager instance;

    //Public audio sources
    public AudioSource SFXAudioSource;

    //Public dictionary for audio sounds
    public Dictionary<SFXType, AudioClip[]> SFXAudioClipDictionary;

    //Public BGM source
    public AudioSource BGMAudioSource;
    public AudioSource BGMAudioSourceCross;
    public AudioSource BGMAudioSourceIntro;

    //Public BGM dictionary
    protected Dictionary<BGMType, AudioClip> BGMAudioClipDictionary;

    //Private sound properties
    private float sfxVolume = 1;
    private float bgmVolume = 1;

    //Public speed for fading BGM lopp in and out
    public float fadeSpeed = 0.1f;

    /// <summary>
    /// Public accessor for the SFX source's volume.
    /// </summary>
    public float SFXVolume
    { 
        get
        {
            return sfxVolume;
        }
        set
        {
            sfxVolume = value;
            SFXAudioSource.volume = SFXVolume;
        }
    }

    /// <summary>
    /// Public accessor for the BGM source's volume.
    /// </summary>
    public float BGMVolume
    {
        get
        {
            return bgmVolume;
        }
        set
        {
            bgmVolume = value;
            // Only the main music source follows this setting; the cross and intro sources keep
            // the volume last given in PlayAudioClip.
            BGMAudioSource.volume = BGMVolume;
        }
    }


    /// <summary>
    /// Functions which perform task upon creation of this object instance.
    /// </summary>
    private void Awake()
    { 
        ///Creating Instance
        if(instance)
        {
            Destroy(gameObject);
            // Returning stops a duplicate from adding sources or loading clips before it is
            // destroyed.
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        ///Setting up music audio sources
        BGMAudioSource = gameObject.AddComponent<AudioSource>();
        // Sources are added in code, so any sources assigned in the inspector are replaced.
        BGMAudioSource.playOnAwake = false;
        BGMAudioSource.loop = true;

        ///Setting up music audio sources
        BGMAudioSourceCross = gameObject.AddComponent<AudioSource>();
        BGMAudioSourceCross.playOnAwake = false;
        BGMAudioSourceCross.loop = true;

        ///Setting up music audio sources
        BGMAudioSourceIntro = gameObject.AddComponent<AudioSource>();
        BGMAudioSourceIntro.playOnAwake = false;
        BGMAudioSourceIntro.loop = false;

        //Setting up Sound Effect audio source
        SFXAudioSource = gameObject.AddComponent<AudioSource>();
        SFXAudioSource.playOnAwake = false;
        SFXAudioSource.loop = false;

        //Initializing SFX dictionary
        SFXAudioClipDictionary = new Dictionary<SFXType, AudioClip[]>();
        // LoadAll takes every clip under each folder, and the SFX overloads pick one at random, so
        // each folder needs at least one clip. Add throws on a repeated key, so each SFXType
        // appears once.
        SFXAudioClipDictionary.Add(SFXType.Lose, Resources.LoadAll<AudioClip>("Audio/SFX/Game_Lose"));
        SFXAudioClipDictionary.Add(SFXType.Collision, Resources.LoadAll<AudioClip>("Audio/SFX/Collision"));
        SFXAudioClipDictionary.Add(SFXType.UI_Button, Resources.LoadAll<AudioClip>("Audio/SFX/UI/Button"));
        SFXAudioClipDictionary.Add(SFXType.Start_Game, Resources.LoadAll<AudioClip>("Audio/SFX/batteryboy_startgame"));
        SFXAudioClipDictionary.Add(SFXType.Collect, Resources.LoadAll<AudioClip>("Audio/SFX/Collect"));
        SFXAudioClipDictionary.Add(SFXType.pb_bumper, Resources.LoadAll<AudioClip>("Audio/SFX/Pinball/Bumper"));
        SFXAudioClipDictionary.Add(SFXType.pb_plunger, Resources.LoadAll<AudioClip>("Audio/SFX/Pinball/Plunger"));
        SFXAudioClipDictionary.Add(SFXType.pb_pump, Resources.LoadAll<AudioClip>("Audio/SFX/Pinball/Pump"));
        SFXAudioClipDictionary.Add(SFXType.pb_paddle, Resources.LoadAll<AudioClip>("Audio/SFX/Pinball/Paddle"));
        SFXAudioClipDictionary.Add(SFXType.pb_wall, Resources.LoadAll<AudioClip>("Audio/SFX/Pinball/WallHit"));
        SFXAudioClipDictionary.Add(SFXType.pb_goodPrize, Resources.LoadAll<AudioClip>("Audio/SFX/Pinball/Good Prize"));
        SFXAudioClipDictionary.Add(SFXType.zap, Resources.LoadAll<AudioClip>("Audio/SFX/Obstacles/Electric-zap"));
        SFXAudioClipDictionary.Add(SFXType.charge_up, Resources.LoadAll<AudioClip>("Audio/SFX/Obstacles/Charge-up"));
        SFXAudioClipDictionary.Add(SFXType.charge_blast, Resources.LoadAll<AudioClip>("Audio/SFX/Obstacles/Charge-blast"));
        SFXAudioClipDictionary.Add(SFXType.Splash_Screen, Resources.LoadAll<AudioClip>("Audio/SFX/SplashSound"));
      

        //Initializing BGM dictionary
        BGMAudioClipDictionary = new Dictionary<BGMType, AudioClip>();
        // Resources.Load returns null for a missing path, so a wrong path here stores a null clip
        // rather than failing.
        BGMAudioClipDictionary.Add(BGMType.Main_Theme, Resources.Load<AudioClip>("Audio/BGM/BB Theme"));
        BGMAudioClipDictionary.Add(BGMType.Shielded_Main_Theme, Resources.Load<AudioClip>("Audio/Shield BGM/Shielded BB Theme"));
        BGMAudioClipDictionary.Add(BGMType.Electro_Hiphop, Resources.Load<AudioClip>("Audio/BGM/Electro Hip-Hop"));
        BGMAudioClipDictionary.Add(BGMType.Shielded_Electro_Hiphop, Resources.Load<AudioClip>("Audio/Shield BGM/Shielded Electro Hip-Hop"));

        //Applying a saved volume to this audiomanager
        SFXVolume = SaveManager.instance.saveData.sfxSetting;
        // SaveManager.instance must already hold loaded save data when this Awake runs.
        BGMVolume = SaveManager.instance.saveData.bgmSetting;
    }


    /// <summary>
    /// Functions which makes the sfx audio source play an audio clip.
    /// </summary>
    /// <param name="sfxToPlay">The sound effect to play.</param>
    /// <param name="volume">The volume to play it at, default is 1.</param>
    public void PlayAudioClip(SFXType sfxToPlay, float volume = 1)
    {
        //Varaible for holding the audio clip to play
        AudioClip[] clipToPlay;

        //Grabbing the audio clip
        SFXAudioClipDictionary.TryGetValue(sfxToPlay, out clipToPlay);

        //Rolling a random audio clip
        SFXAudioSource.PlayOneShot(clipToPlay[Random.Range(0, clipToPlay.Length)], SFXVolume * volume);
    }


    /// <summary>
    /// Functions which makes one of the music audio souces play an audio clip.
    /// </summary>
    /// <param name="clipToPlay">The BGM to play.</param>
    /// <param name="isSfx">Whether or not this is an sfx.</param>
    public void PlayAudioClip(AudioClip clipToPlay, bool isSfx = true)
    {
        //Playing a sfx once if it is one
        if (isSfx)
        {
            SFXAudioSource.PlayOneShot(clipToPlay, SFXVolume);
        }

        //Playing BGM
        else if (BGMAudioSource.clip != clipToPlay)
        {
            //Setting and playing BGM
            BGMAudioSource.clip = clipToPlay;
            // Reached only when the clip differs, so asking for the current music again never
            // restarts it, even if it was stopped.
            BGMAudioSource.Play();
        }
    }


    /// <summary>
    /// Functions which makes the sfx audio source play one or more audio clips.
    /// </summary>
    /// <param name="clipsToPlay">The sfx to play.</param>
    public void PlayAudioClip(AudioClip[] clipsToPlay)
    {
        //Rolling a random audio clip
        SFXAudioSource.PlayOneShot(clipsToPlay[Random.Range(0, clipsToPlay.Length)], SFXVolume);
    }


    /// <summary>
    /// Functions which makes one of the music audio souces play an audio clip.
    /// </summary>
    /// <param name="bgmToPlay">The BGM to play.</param>
    /// <param name="volume">The volume to play it at, default is 1.</param>
    /// <param name="startTime">If we're picking up where the clip has left off or not.</param>
    /// <param name="audioSource">Whether its 1 or 2 the audio source.</param>
    public void PlayAudioClip(BGMType bgmToPlay, float volume = 1, int audioSource = 1, float startTime = 0)
    {
        //Variable for holding the audio clip to play
        AudioClip clipToPlay;

        //Playing BGM
        if (audioSource == 1)
        {
            //Setting and playing BGM
            BGMAudioClipDictionary.TryGetValue(bgmToPlay, out clipToPlay);
            // Restarts when the clip differs or the source is idle, so repeat calls with the
            // playing clip keep its position. Volume is scaled from the saved setting: 0.8 saved
            // and 0.5 requested gives 0.4.
            if (BGMAudioSource.clip != clipToPlay || !BGMAudioSource.isPlaying)
            {
                //Setting clip and playing it
                BGMAudioSource.time = startTime;
                BGMAudioSource.clip = clipToPlay;
                BGMAudioSource.volume = BGMVolume * volume;
                BGMAudioSource.Play();
            }
               
        }

        //Playing BGM
        else if (audioSource == 2)
        {
            //Setting and playing BGM
            BGMAudioClipDictionary.TryGetValue(bgmToPlay, out clipToPlay);
            // Source 2 is the cross source used by CrossFade; values other than 1, 2 and 3 do
            // nothing.
            if (BGMAudioSourceCross.clip != clipToPlay || !BGMAudioSourceCross.isPlaying)
            {
                //Setting clip and playing it
                BGMAudioSourceCross.time = startTime;
                BGMAudioSourceCross.clip = clipToPlay;
                BGMAudioSourceCross.volume = BGMVolume * volume;
                BGMAudioSourceCross.Play();
            }
                
        }

        //Playing BGM
        else if (audioSource == 3)
        {
            //Setting and playing BGM
            BGMAudioClipDictionary.TryGetValue(bgmToPlay, out clipToPlay);
            if (BGMAudioSourceIntro.clip != clipToPlay || !BGMAudioSourceIntro.isPlaying)
            {
                //Setting clip and playing it
                BGMAudioSourceIntro.time = startTime;
                BGMAudioSourceIntro.clip = clipToPlay;
                BGMAudioSourceIntro.volume = BGMVolume * volume;
                BGMAudioSourceIntro.Play();
            }
        }
    }


    /// <summary>
    /// Functions which mutes and un-mutes any SFX.
    /// </summary>
    /// <param name="_mute">mute on or off.</param>
    public void ToggleMuteSFXAudio(bool _mute)
    {
        SFXAudioSource.mute = _mute;
    }

    
    /// <summary>
    /// Returns whether the sfx audio source is muted or not
    /// </summary>
    public bool isSFXAudioMuted
    {
        get
        {
            return SFXAudioSource.mute;
        }
        protected set { }
    }


    /// <summary>
    /// Functions which mutes and un-mutes any bgm.
    /// </summary>
    /// <param name="_mute">mute on or off.</param>
    public void ToggleMuteBGMAudio(bool _mute)
    {
        ///Toggling Audioclips
        BGMAudioSource.mute = _mute;
        BGMAudioSourceCross.mute = _mute;
        BGMAudioSourceIntro.mute = _mute;
    }


    /// <summary>
    /// Returns whether the bgm audio source is muted or not
    /// </summary>
    public bool isBGMAudioMuted
    {
        get
        {
            // Reads only the main source; ToggleMuteBGMAudio keeps all three music sources in
            // step.
            return BGMAudioSource.mute;
        }
        protected set { }
    }

    private void ResetAllMusic()
    {
        ///Stopping all the items
        BGMAudioSource.Stop();
        BGMAudioSourceCross.Stop();
        BGMAudioSourceIntro.Stop();

        ///Setting up audio clips
        BGMAudioSource.volume = BGMVolume;
        BGMAudioSourceCross.volume = 0;
    }

    /// <summary>
    /// Functions are controlling the volume from the two music components.
    /// </summary>
    /// <param name="targetSong">The new audio clip to play.</param>
    public void CrossFade(BGMType targetSong)
    {
        // Started by name so StopCoroutine("CrossFader") can stop the fade.
        StartCoroutine("CrossFader", targetSong);
    }

    private IEnumerator CrossFader(BGMType type)
    {
        yield return new WaitForSeconds(fadeSpeed);

        if (BGMAudioSource.volume < BGMVolume)
        {
            // Each step waits fadeSpeed seconds and moves 0.1. With fadeSpeed 0.1 and BGMVolume 1,
            // a full fade from 0 takes about ten steps, roughly one second.
            BGMAudioSource.volume += 0.1f;
        }

        BGMAudioSourceCross.volume -= 0.1f;

        // AudioSource.volume is clamped to 0 to 1, so the cross source bottoms out at exactly 0.
        // The loop ends when either the main source reaches BGMVolume or the cross source is
        // silent.
        if (BGMAudioSource.volume < BGMVolume && BGMAudioSourceCross.volume != 0)
        {
            StartCoroutine("CrossFader", type);
        }
    }
}
