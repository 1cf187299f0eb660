/*
 * Controls an attached AudioSource as either the music or the effects channel, keeping its on/off
 * setting in PlayerPrefs. The first instance to wake becomes bgm and the second becomes sfx, each
 * with its own key. Other scripts then reach them through these static fields.
 */
using UnityEngine;

public class AM : MonoBehaviour
{
    public static AM bgm;
    public static AM sfx;

    public AudioClip clickClip;

    public bool On {
        // Defaults to on (1) when nothing has been saved under this key yet.
        get { return PlayerPrefs.GetInt(key, 1) == 1; }
        set {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
            Refresh();
        }
    }

    private string key;

    void Awake()
    {
        if (bgm == null) {
            key = "bgm";
            bgm = this;
        } else if (sfx == null) {
            key = "sfx";
            sfx = this;
        }

        Refresh();
    }

    public void Refresh()
    {
        if (On) Unmute();
        else Mute();   
    }

    public void Mute()
    {
        audio.mute = true;
    }

    public void Unmute()
    {
        audio.mute = false;   
    }

    public void Play(AudioClip clip, bool loop, bool replay = false)
    {
        audio.loop = loop;
        // Without replay, asking for the clip already playing only updates looping, so the music
        // carries on uninterrupted.
        if (audio.clip == clip && audio.isPlaying && !replay) return;

        audio.clip = clip;
        audio.Play();
    }

    public void Play(AudioClip clip)
    {
        Play(clip, true);
    }

    public void PlayOneShot(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }

    public void Play()
    {
        audio.Play();
    }

    public void Pause()
    {
        audio.Pause();   
    }

    public void Stop()
    {
        audio.Stop();
    }

    public bool IsPlaying()
    {
        return audio.isPlaying;
    }

    public void ClickSound()
    {
        PlayOneShot(clickClip);
    }
}
