/*
 * Owns one looping music source, four effect sources and a button source, and turns them on or off
 * from the settings held by GameFlowManager. InitializeSoundsAndMusic must run before
 * StartOrStopMusic, because it creates the PlayMusic enumerator that StartOrStopMusic starts and
 * stops. PlayAudioClip spreads overlapping effects across the four sources by taking the first
 * idle one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public GameFlowManager GFM;

    public AudioSource musicSource;
    public AudioSource soundSource1;
    public AudioSource soundSource2;
    public AudioSource soundSource3;
    public AudioSource soundSource4;
    public AudioSource buttonsSource;
    
    public AudioClip[] audioClips;

    IEnumerator playingMusicCoroutine;

    public IEnumerator InitializeSoundsAndMusic()
    {
        // We have to initialize this StartCoroutine here because of Unity
        playingMusicCoroutine = PlayMusic();
        // Settings are applied only after the frame ends. When allSounds is off, music and effects
        // are both muted whatever the individual flags say.
        yield return new WaitForEndOfFrame();
        if(GFM.allSounds)
        {
            StartOrStopMusic(GFM.music);
            StartOrStopSounds(GFM.sounds);
        }
        else
        {
            StartOrStopMusic(false);
            StartOrStopSounds(false);
        }
        Debug.Log("Audio set to loaded values.");
        yield return null;
    }

    /// <summary>
    /// Volume is reset to 0.25 on every call. Starting unmutes the source, starts the stored
    /// coroutine and plays; stopping mutes, stops the coroutine and stops playback.
    /// </summary>
    public void StartOrStopMusic(bool startOrStop)
    {
        musicSource.volume = 0.25f;
        if (startOrStop)
        {
            musicSource.mute = false;
            StartCoroutine(playingMusicCoroutine);
            musicSource.Play();
        }
        else
        {
            musicSource.mute = true;
            StopCoroutine(playingMusicCoroutine);
            musicSource.Stop();
        }
    }

    /// <summary>
    /// Only the mute flags change, so clips already playing keep running and simply become silent
    /// or audible.
    /// </summary>
    public void StartOrStopSounds(bool startOrStop)
    {
        if (startOrStop)
        {
            soundSource1.mute = false;
            soundSource2.mute = false;
            soundSource3.mute = false;
            soundSource4.mute = false;
            buttonsSource.mute = false;
        }
        else
        {
            soundSource1.mute = true;
            soundSource2.mute = true;
            soundSource3.mute = true;
            soundSource4.mute = true;
            buttonsSource.mute = true;
        }
    }

    /// <summary>
    /// Sets the music source to loop, plays it, and ends after one frame.
    /// </summary>
    private IEnumerator PlayMusic()
    {
        musicSource.loop = true;
        musicSource.Play();
        yield return null;
    }

    /// <summary>
    /// Plays audioClips[idOfClip] on the first of sources 1 to 4 that is not playing; when all four
    /// are busy, source 1 is stopped and reused. If source 1, 2 or 3 is disabled, nothing plays.
    /// Clips 7 to 9 play at volume 0.75 and all others at 1. Example: with sources 1 and 2 busy and
    /// 3 idle, the clip goes to source 3.
    /// </summary>
    public void PlayAudioClip(int idOfClip)
    {
        if(!soundSource1.enabled)
        {
            return;
        }
        else if(!soundSource2.enabled)
        {
            return;
        }
        else if(!soundSource3.enabled)
        {
            return;
        }
        if (soundSource1.isPlaying)
        {
            if (soundSource2.isPlaying)
            {
                if (soundSource3.isPlaying)
                {
                    if (soundSource4.isPlaying)
                    {
                        soundSource1.Stop();
                        soundSource1.clip = audioClips[idOfClip];
                        if (idOfClip >= 7 && idOfClip <= 9)
                        {
                            soundSource1.volume = 0.75f;
                        }
                        else
                        {
                            soundSource1.volume = 1f;
                        }

                        soundSource1.Play();
                    }
                    else
                    {
                        soundSource4.clip = audioClips[idOfClip];
                        if (idOfClip >= 7 && idOfClip <= 9)
                        {
                            soundSource4.volume = 0.75f;
                        }
                        else
                        {
                            soundSource4.volume = 1f;
                        }

                        soundSource4.Play();
                    }
                }
                else
                {
                    soundSource3.clip = audioClips[idOfClip];
                    if (idOfClip >= 7 && idOfClip <= 9)
                    {
                        soundSource3.volume = 0.75f;
                    }
                    else
                    {
                        soundSource3.volume = 1f;
                    }

                    soundSource3.Play();
                }
            }
            else
            {
                soundSource2.clip = audioClips[idOfClip];
                if (idOfClip >= 7 && idOfClip <= 9)
                {
                    soundSource2.volume = 0.75f;
                }
                else
                {
                    soundSource2.volume = 1f;
                }

                soundSource2.Play();
            }
        }
        else
        {
            soundSource1.clip = audioClips[idOfClip];
            if (idOfClip >= 7 && idOfClip <= 9)
            {
                soundSource1.volume = 0.75f;
            }
            else
            {
                soundSource1.volume = 1f;
            }

            soundSource1.Play();
        }
    }

    public void PlayButtonSound()
    {
        buttonsSource.Play();
    }

    public void PlayTileSwipeSound()
    {
        // The integer Range excludes its upper end, so this picks clip 1 or 2 only.
        int randomSound = UnityEngine.Random.Range(1, 3);
        PlayAudioClip(randomSound);
    }
}
