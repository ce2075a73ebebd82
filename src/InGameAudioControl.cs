/*
 * Plays sound effects through a small pool of audio sources, choosing a default volume for each
 * clip when none is given, and controls the music source.
 */
using UnityEngine;

public class InGameAudioControl : MonoBehaviour
{
    public static InGameAudioControl instance;

    public AudioSource MusicSource;

    public AudioClip ArmorHit, ArmorBreak, BodyHit, HeadHit, Coin;

    public AudioSource[] source = new AudioSource[3];
    public AudioClip[] WalkAnim = new AudioClip[4];
    public AudioClip Reload, BossSpin, BossLand, MarketPageChange, OutfitWear, GunSelect;
    public AudioClip[] BossSounds = new AudioClip[4];
    public AudioClip DeadListFinish;

    public AudioClip NormalButtonClick;
    public AudioClip HitmanBuyedSound;


    private void Awake()
    {
        instance = GetComponent<InGameAudioControl>();
    }

    public void Reset()
    {
        StopAllCoroutines();
    }

    private bool int2bool(int value)
    {
        return value == 0 ? false : true;
    }

    /// <summary>
    /// A volume of 0 means use GetVolume's default for the clip, so a clip cannot be played
    /// silently through this call.
    /// </summary>
    public void PlayAudio(AudioClip clip, float volume = 0.0f)
    {
        if (volume == 0.0f)
        {
            volume = GetVolume(clip);
        }
        // Uses the first source that is not playing; when every source is busy, the sound is
        // dropped.
        for (int i = 0; i < source.Length; i++)
        {
            if (!source[i].isPlaying)
            {
                source[i].clip = clip;
                source[i].volume = volume;
                source[i].PlayOneShot(clip);
                break;
            }
        }
    }

    public void PlayWalk(int id)
    {
        PlayAudio(WalkAnim[id]);
    }

    public void SetMusic(AudioClip clip)
    {
        MusicSource.clip = clip;
        MusicSource.Play();
    }

    float GetVolume(AudioClip clip)
    {
        if(clip == WalkAnim[0] || clip == WalkAnim[1] || clip == WalkAnim[2] || clip == WalkAnim[3])
        {
            return 0.1f;
        }else if(clip == ArmorHit)
        {
            return 0.2f;
        }else if(clip == BodyHit)
        {
            return 0.3f;
        }else if(clip == HeadHit)
        {
            return 0.3f;
        }else if(clip == BossSpin)
        {
            return 0.6f;
        }else if(clip == DeadListFinish)
        {
            return 0.5f;
        }

        // Any clip not matched above, such as Coin or ArmorBreak, gets 0.25.
        return 0.25f;
    }

    public void StartMusicGame()
    {
        // A music time between 7.5 s and 20.5 s jumps to 21.5 s, so 10 s becomes 21.5 s; earlier
        // or later times are left alone.
        if (MusicSource.time < 20.5f && MusicSource.time > 7.5f)
        {
            MusicSource.time = 21.5f;
        }
    }
}
