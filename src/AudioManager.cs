/*
 * Picks a music track from the active scene's name and plays music, sound effects and voice lines.
 * Each volume is its category value times the master value. Audio sources are found by GameObject
 * name, and every other source in the scene is treated as ambience. Music fades in and out over
 * several frames in Update, and SaveCurrentTime keeps the playback position so a later call for
 * the same track resumes there. The volume setters store the value, have SaveScript save it, then
 * reapply all volumes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    SaveScript saveScript;

    public float masterVolume;
    public float musicVolume;
    public float sfxVolume;
    public float ambienceVolume;

    public AudioSource generalMusicSource;
    public AudioSource generalSFXSource;
    public AudioSource specSFXSource;

    /// <summary>
    /// Rebuilt by each FindSources call; holds every source whose name is not one of the three
    /// fixed names.
    /// </summary>
    List<AudioSource> ambienceSources;

    string currentMusic;
    string pastMusic;

    string currentScene;

    /// <summary>
    /// Playback position saved by SaveCurrentTime and used when the same track starts again.
    /// </summary>
    float currentMusicPlace;

    bool fadeInMusic;
    float fadeInTime;
    bool fadeOutMusic;
    float fadeOutTime = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // FigureOutMusic runs its own FindSources, so the sources are ready before music starts.
        FigureOutMusic();
        FindScripts();
    }

    void Update ()
    {
        if (generalMusicSource == null)
        {
            FindSources();
        }
        // An active fade-in takes precedence; the fade-out branch runs only when no fade-in is in
        // progress.
        if (fadeInMusic && generalMusicSource != null)
        {
            // Each frame adds the elapsed fade time to the volume, so the steps grow: at 60 fps
            // they are 0, 0.017, 0.033 and so on. The fade ends once a second has passed or the
            // target volume is reached, where the volume is then held.
            generalMusicSource.volume += fadeInTime;
            fadeInTime += Time.deltaTime;

            if (fadeInTime >= 1)
            {
                fadeInMusic = false;
                fadeInTime = 0;
            }
            else if (generalMusicSource.volume >= musicVolume * masterVolume)
            {
                generalMusicSource.volume = musicVolume * masterVolume;
                fadeInMusic = false;
                fadeInTime = 0;
            }
        }
        else if (fadeOutMusic && generalMusicSource != null)
        {
            // The amount taken off shrinks each frame. The first frame removes a full 1, which
            // silences any volume up to 1, and later frames remove less until fadeOutTime reaches
            // zero about a second later.
            generalMusicSource.volume -= fadeOutTime;
            fadeOutTime -= Time.deltaTime;

            if (fadeOutTime <= 0)
            {
                fadeOutMusic = false;
                fadeOutTime = 1f;
            }
        }
    }

    void FindScripts ()
    {
        saveScript = FindObjectOfType<SaveScript>();
    }

    void FindSources ()
    {
        ambienceSources = new List<AudioSource>();

        AudioSource[] foundSources = FindObjectsOfType<AudioSource>();

        // If several sources share one of the fixed names, the last one in the returned array is
        // kept.
        foreach (AudioSource a in foundSources)
        {
            if (a.name == "MusicSource")
            {
                generalMusicSource = a;
            }
            else if (a.name == "SFXSource")
            {
                generalSFXSource = a;
            }
            else if (a.name == "SpecSFXSource")
            {
                specSFXSource = a;
            }
            else
            {
                ambienceSources.Add(a);
            }
        }
    }

    void SetGeneralMusic (string whichMusic)
    {
        generalMusicSource.clip = Resources.Load("Audio/Music/" + whichMusic, typeof(AudioClip)) as AudioClip;

        // If the track is the same as last time, it starts silent at the saved position and the
        // fade-in raises it. A new track starts at full volume from the beginning. On the first
        // call pastMusic is null, so any named track counts as new.
        if (currentMusic == pastMusic)
        {
            generalMusicSource.volume = 0;
            generalMusicSource.time = currentMusicPlace;
        }
        else
        {
            generalMusicSource.volume = musicVolume * masterVolume;
        }

        generalMusicSource.Play();

        pastMusic = currentMusic;
        // Set in both cases. For a new track the fade-in ends on its first frame, because the
        // volume already meets the target.
        fadeInMusic = true;
    }

    public void SaveCurrentTime ()
    {
        currentMusicPlace = generalMusicSource.time;
        // The next SetGeneralMusic call for the same track resumes from this position.
        fadeOutMusic = true;
    }

    public void FigureOutMusic ()
    {
        FindSources();

        currentScene = SceneManager.GetActiveScene().name;

        // Scenes not listed here get an empty track name.
        if (currentScene == "home-bedroom" || currentScene == "home-kitchen" || currentScene == "home-livingroom" || currentScene == "home-garden" )
        {
            currentMusic = "home";
        }
        else if (currentScene == "business-policestation" || currentScene == "duberdon-guest-harbor")
        {
            currentMusic = "office";
        }
        else if (currentScene == "business-street")
        {
            currentMusic = "town";
        }
        else if (currentScene == "harbor-street")
        {
            currentMusic = "harbor";
        }
        else if (currentScene == "credits")
        {
            currentMusic = "radio";
        }
        else if (currentScene == "main-menu")
        {
            currentMusic = "menu";
        }
        else
        {
            currentMusic = "";
        }

        SetGeneralMusic(currentMusic);
    }

    public void PlaySFX (string whichSFX)
    {
        if (generalSFXSource == null)
        {
            FindSources();
        }

        generalSFXSource.volume = sfxVolume * masterVolume;
        // PlayOneShot layers sounds, so repeated calls overlap instead of cutting each other off.
        generalSFXSource.PlayOneShot(Resources.Load("Audio/SFX/" + whichSFX, typeof(AudioClip)) as AudioClip);
    }

    public void PlaySFXOnce(string whichSFX)
    {
        if (generalSFXSource == null)
        {
            FindSources();
        }
        specSFXSource.volume = sfxVolume * masterVolume;
        // Stopping the source and swapping its clip means a new call cuts off whatever this source
        // was playing.
        generalSFXSource.Stop();
        generalSFXSource.clip = Resources.Load("Audio/SFX/" + whichSFX, typeof(AudioClip)) as AudioClip;
        generalSFXSource.Play();
    }

    public void PlaySFXOnceAsAmbience (string whichSFX)
    {
        if (generalSFXSource == null)
        {
            FindSources();
        }
        // This uses whichever ambience source FindObjectsOfType returned first. With none in the
        // scene, nothing is played.
        if (ambienceSources.Count > 0 && ambienceSources[0] != null)
        {
            ambienceSources[0].volume = ambienceVolume * masterVolume;
            ambienceSources[0].Stop();
            ambienceSources[0].clip = Resources.Load("Audio/SFX/" + whichSFX, typeof(AudioClip)) as AudioClip;
            ambienceSources[0].Play();
        }
    }

    public void PlayPitchedSFX(string whichSFX)
    {
        if (specSFXSource == null)
        {
            FindSources();
        }

        specSFXSource.volume = sfxVolume * masterVolume;
        // Each call picks a random pitch from 0.98 to 1.02, so repeated sounds vary slightly; the
        // pitch stays on the source afterwards.
        specSFXSource.pitch = Random.Range(0.98f, 1.02f);
        specSFXSource.PlayOneShot(Resources.Load("Audio/SFX/" + whichSFX, typeof(AudioClip)) as AudioClip);
    }

    public void PlaySFXFromSource (AudioSource thisSource, string whichSFX)
    {
        thisSource.pitch = Random.Range(0.96f, 1.0f);
        thisSource.volume = sfxVolume * masterVolume;
        thisSource.PlayOneShot(Resources.Load("Audio/SFX/" + whichSFX, typeof(AudioClip)) as AudioClip);
    }

    public void PlayVO (AudioSource thisSource, string whichSFX)
    {
        if (thisSource != null)
        {
            thisSource.pitch = Random.Range(0.92f, 1.06f);
            // Voice lines play at 80% of the effect volume: with master 1 and sfx 0.5, the source
            // gets 0.4.
            thisSource.volume = sfxVolume * masterVolume * 0.8f;
            thisSource.PlayOneShot(Resources.Load("Audio/SFX/" + whichSFX, typeof(AudioClip)) as AudioClip);
        }
    }

    public void SetAudioVolumes ()
    {
        // Sources are looked up again on every call, so sources from a newly loaded scene are
        // picked up.
        FindSources();

        // For example, master 0.5 and music 0.8 give a music volume of 0.4.
        generalMusicSource.volume = musicVolume * masterVolume;
        generalSFXSource.volume = sfxVolume * masterVolume;

        foreach (AudioSource a in ambienceSources)
        {
            // An ambience source under a RadioScript is set only while that radio is on; sources
            // with no RadioScript parent are always set.
            if (a.gameObject.GetComponentInParent<RadioScript>() == null ||  (a.gameObject.GetComponentInParent<RadioScript>() != null && a.gameObject.GetComponentInParent<RadioScript>().isOn))
            {
                a.volume = ambienceVolume * masterVolume;
            }
        }
    }

    public void LoadAudioVolumes (float master, float music, float sfx, float ambience)
    {
        masterVolume = master;
        musicVolume = music;
        sfxVolume = sfx;
        ambienceVolume = ambience;

        // Applies the given values without saving them, unlike the Set...Volume methods below.
        SetAudioVolumes();
    }

    // Change / set volumes via UI scripts

    public void SetMasterVolume (float master)
    {
        masterVolume = master;
        if (saveScript == null)
        {
            FindScripts();
        }
        saveScript.SaveMasterVolume();
        SetAudioVolumes();
    }

    public void SetMusicVolume (float music)
    {
        musicVolume = music;
        if (saveScript == null)
        {
            FindScripts();
        }
        saveScript.SaveMusicVolume();
        SetAudioVolumes();
    }

    public void SetSFXVolume (float sfx)
    {
        sfxVolume = sfx;
        if (saveScript == null)
        {
            FindScripts();
        }
        saveScript.SaveSFXVolume();
        SetAudioVolumes();
    }

    public void SetAmbienceVolume (float ambience)
    {
        ambienceVolume = ambience;
        if (saveScript == null)
        {
            FindScripts();
        }
        saveScript.SaveAmbienceVolume();
        SetAudioVolumes();
    }
}
