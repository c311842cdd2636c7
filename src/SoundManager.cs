/*
 * Awake stores the instance in Instance. Unless sound is off, PlaySound loops the given clip on
 * the audio source at the type's enum index, so GAME_BG uses audioSources[0].
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public enum AudioSourceType { GAME_BG }

    public bool isSoundOn = true;
    // One AudioSource for each AudioSourceType, in its order.
    public AudioSource[] audioSources;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySound(AudioSourceType type, AudioClip clip)
    {
        if (!isSoundOn)
            return;
        AudioSource source = audioSources[(int)type];
        source.clip = clip;
        source.loop = true;
        source.Play();
    }
}
