/*
 * Plays game audio through three speakers found by name: one AudioSource for single sounds, one
 * for background music, and a template object that is cloned for each effect so effects can
 * overlap. Instance and the speakers are set in Start, so other scripts should not call in before
 * this Start has run.
 */
using UnityEngine;

//音乐管理类
public class WarsongSound : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Start and cleared in OnDestroy.
    /// </summary>
    public static WarsongSound Instance;

    //角色备选音效
    public AudioClip[] roleClips;
    //NPC备选音效
    public AudioClip[] npcClips;
    //卡牌备选音效
    public AudioClip[] cardClips;
    //其他备选音效
    public AudioClip[] clips;

    /// <summary>
    /// Template cloned per effect; the clone must carry a WarsongEffSound component.
    /// </summary>
    GameObject effectSoundSpeaker;
    AudioSource soundSpeaker;
    AudioSource bGMusicSpeaker;

    void Start()
    {
        Instance = this;
        SpeakerInit();
    }

    void OnDestroy()
    {
        Instance = null;
    }
    //初始化所有可用音效资源
    private void SpeakerInit()
    {
        // Each of these three objects must exist in the scene under these exact names, or Start
        // fails.
        effectSoundSpeaker = GameObject.Find("EffectSoundSpeaker");
        soundSpeaker = GameObject.Find("SoundSpeaker").GetComponent<AudioSource>();
        bGMusicSpeaker = GameObject.Find("BGMusicSpeaker").GetComponent<AudioSource>();
    }

    //播放选择音效
    public void PlaySound(AudioClip audio)
    {
        if (audio != null)
        {
            // A new clip replaces the one playing, and it always plays from the start.
            if (soundSpeaker.isPlaying)
            {
                soundSpeaker.Stop();
                soundSpeaker.clip = audio;
                soundSpeaker.Play();
            }
            else
            {
                soundSpeaker.clip = audio;
                soundSpeaker.Play();
            }
        }
    }

    //播放音效--可以播放多个音效
    public void PlayEffectSound(AudioClip audio, float delay = 0)
    {
        if (audio != null)
        {
            // Each call makes a fresh copy, so effect sounds play over one another instead of
            // cutting each other off.
            GameObject effectSoundSp = Object.Instantiate(effectSoundSpeaker);
            effectSoundSp.GetComponent<WarsongEffSound>().PlayEffSound(audio, delay);
        }
    }

    //播放背景音效
    public void PlayBGMusic(AudioClip audio)
    {
        if (audio != null)
        {
            // A new background track replaces the current one and plays from the start.
            if (bGMusicSpeaker.isPlaying)
            {
                bGMusicSpeaker.Stop();
                bGMusicSpeaker.clip = audio;
                bGMusicSpeaker.Play();
            }
            else
            {
                bGMusicSpeaker.clip = audio;
                bGMusicSpeaker.Play();
            }
        }
    }
}
