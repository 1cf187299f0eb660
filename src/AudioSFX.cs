/*
 * Plays its clip on the sfx channel each time the object is enabled, starting from Start.
 */
using UnityEngine;

public class AudioSFX : MonoBehaviour
{
    public AudioClip clip;
    private bool mStarted;

    void OnEnable()
    {
        if (!mStarted) return;

        AM.sfx.PlayOneShot(clip);
    }

    void Start()
    {
        mStarted = true;
        OnEnable();
    }
}
