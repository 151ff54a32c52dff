/*
 * Plays the game's music and sounds. One instance lives across scene loads: PlayBGM loops a clip on the
 * music channel, PlaySFX plays one once on the sound channel, each found by name among clips; a name it
 * doesn't hold plays nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager inst;
    public AudioSource bgm;
    public AudioSource sfx;
    public AudioClip[] clips;

    private void Awake()
    {
        inst = this;
        DontDestroyOnLoad(gameObject);
    }
    AudioClip Find(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
                return clip;
        }
        return null;
    }
    public void PlayBGM(string name)
    {
        AudioClip clip = Find(name);
        if (clip == null)
            return;
        bgm.clip = clip;
        bgm.loop = true;
        bgm.Play();
    }
    public void PlaySFX(string name)
    {
        AudioClip clip = Find(name);
        if (clip != null)
            sfx.PlayOneShot(clip);
    }
    public void BGMStop()
    {
        bgm.Stop();
    }
    public void SFXStop()
    {
        sfx.Stop();
    }
    public void BGMReset(float volume)
    {
        bgm.volume = volume;
    }
    public void SFXReset(float volume)
    {
        sfx.volume = volume;
    }
}
