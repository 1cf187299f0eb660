/*
 * Drives the music channel from an object's activation. With OnEnter set, it applies its state
 * when the object is enabled; otherwise it applies it when the object is disabled. Start runs the
 * first enable-time pass, by which point AM.bgm has been assigned in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public enum BGMStatus
{
    PLAY,
    STOP,
    PAUSE,
    REPLAY
}

public class AutoBGM : MonoBehaviour
{
    public AudioClip clip;
    public BGMStatus state;
    public bool OnEnter = true;

    private bool mStarted;

	void OnEnable ()
    {
        if (!OnEnter) return;

        if (!mStarted) return;

        Refresh();
	}

    void Refresh()
    {
        switch (state) {
            case BGMStatus.PLAY:
                AM.bgm.Play(clip); break;
            case BGMStatus.STOP:
                AM.bgm.Stop(); break;
            case BGMStatus.PAUSE:
                AM.bgm.Pause(); break;
            case BGMStatus.REPLAY:
                // REPLAY restarts the clip from the beginning even if it is already playing.
                AM.bgm.Play(clip, true, true); break;
        }
    }

    void Start()
    {
        if (!mStarted) {
            mStarted = true;
            OnEnable();
        }
    }

    void OnDisable()
    {
        if (OnEnter) return;
    
        Refresh();
    }
}
