/*
 * Plays one background track at a time from AudioSources keyed menu and ch1 to ch6, and survives
 * scene loads. musicPlaying names the active key, and UpdateVolume and StopMusic act only on that
 * source. iTween.ValueTo ramps the volume by calling UpdateVolume. FadeNewMusic chains a
 * one-second fade out with a DelayMusic call one second later, which fades the queued key in. An
 * unknown key leaves every source and musicPlaying unchanged.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource menuMusic;
    public AudioSource ch1Music;
    public AudioSource ch2Music;
    public AudioSource ch3Music;
    public AudioSource ch4Music;
    public AudioSource ch5Music;
    public AudioSource ch6Music;

    /// <summary>
    /// Stays set after StopMusic, so an empty value only means nothing has been played yet.
    /// </summary>
    string musicPlaying = string.Empty;
    string currentPlay = string.Empty;
    /// <summary>
    /// The peak volume that every fade reaches or starts from.
    /// </summary>
    float masterMusicVolume = 0.2f;

    // Use this for initialization
    void Start()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void FadeOutMusic()
    {
        // Stopping the old tween keeps two ValueTo calls from both driving UpdateVolume.
        // Cancelling DelayMusic drops a fade in queued by an earlier FadeNewMusic.
        iTween.Stop(this.gameObject);//stop old itween
        CancelInvoke("StopMusic");
        CancelInvoke("DelayMusic");
        // The fade starts at masterMusicVolume even if the track is quieter, and StopMusic is
        // timed to match the one-second tween.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", masterMusicVolume, "to", 0, "time", 1.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
        Invoke("StopMusic", 1f);
    }

    public void FadeInMusic(string name, bool intro)
    {
        iTween.Stop(this.gameObject);
        // A pending StopMusic runs now, while musicPlaying still names the old track; left for
        // later, it would stop the new track instead. This also covers DelayMusic and StopMusic
        // both falling due at one second.
        if (IsInvoking("StopMusic"))
        {
            CancelInvoke("StopMusic");
            StopMusic();
        }
        switch (name)
        {
            case "menu":
                musicPlaying = "menu";
                menuMusic.enabled = true;
                menuMusic.volume = 0;
                menuMusic.Play();
                // The intro fade waits 1 s and lasts 3 s; otherwise the menu fades in over 1 s.
                if (intro)
                {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear, "delay", 1f));
                }
                else
                {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 1.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                }

                break;
            // Chapter tracks always fade in over 3 s, and intro is ignored.
            case "ch1":
                musicPlaying = "ch1";
                ch1Music.enabled = true;
                ch1Music.volume = 0;
                ch1Music.Play();
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                break;
            case "ch2":
                musicPlaying = "ch2";
                ch2Music.enabled = true;
                ch2Music.volume = 0;
                ch2Music.Play();
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                break;
            case "ch3":
                musicPlaying = "ch3";
                ch3Music.enabled = true;
                ch3Music.volume = 0;
                ch3Music.Play();
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                break;
            case "ch4":
                musicPlaying = "ch4";
                ch4Music.enabled = true;
                ch4Music.volume = 0;
                ch4Music.Play();
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                break;
            case "ch5":
                musicPlaying = "ch5";
                ch5Music.enabled = true;
                ch5Music.volume = 0;
                ch5Music.Play();
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                break;
            case "ch6":
                musicPlaying = "ch6";
                ch6Music.enabled = true;
                ch6Music.volume = 0;
                ch6Music.Play();
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", masterMusicVolume, "time", 3.0f, "onupdate", "UpdateVolume", "easetype", iTween.EaseType.linear));
                break;

        }
    }

    public void FadeNewMusic(string name)
    {
        // Example: FadeNewMusic("ch2") followed half a second later by FadeNewMusic("ch3") cancels
        // the first queued DelayMusic and StopMusic. Only ch3 then fades in, one second after the
        // second call.
        currentPlay = name;
        FadeOutMusic();
        Invoke("DelayMusic", 1f);
    }

    void DelayMusic()
    {
        FadeInMusic(currentPlay, false);
        currentPlay = string.Empty;
    }

    /// <summary>
    /// The iTween onupdate callback. Each value goes to whichever source musicPlaying names at that
    /// moment.
    /// </summary>
    void UpdateVolume(float newValue)
    {
        switch (musicPlaying)
        {
            case "menu":
                menuMusic.volume = newValue;
                break;
            case "ch1":
                ch1Music.volume = newValue;
                break;
            case "ch2":
                ch2Music.volume = newValue;
                break;
            case "ch3":
                ch3Music.volume = newValue;
                break;
            case "ch4":
                ch4Music.volume = newValue;
                break;
            case "ch5":
                ch5Music.volume = newValue;
                break;
            case "ch6":
                ch6Music.volume = newValue;
                break;

        }
    }

    /// <summary>
    /// Stopping also disables the source, and FadeInMusic enables it again before playing.
    /// </summary>
    public void StopMusic()
    {
        switch (musicPlaying)
        {
            case "menu":
                menuMusic.Stop();
                menuMusic.enabled = false;
                break;
            case "ch1":
                ch1Music.Stop();
                ch1Music.enabled = false;
                break;
            case "ch2":
                ch2Music.Stop();
                ch2Music.enabled = false;
                break;
            case "ch3":
                ch3Music.Stop();
                ch3Music.enabled = false;
                break;
            case "ch4":
                ch4Music.Stop();
                ch4Music.enabled = false;
                break;
            case "ch5":
                ch5Music.Stop();
                ch5Music.enabled = false;
                break;
            case "ch6":
                ch6Music.Stop();
                ch6Music.enabled = false;
                break;

        }
    }
}
