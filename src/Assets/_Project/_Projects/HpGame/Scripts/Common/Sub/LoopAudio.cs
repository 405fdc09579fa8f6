/*
 * Fades a looping AudioSource in and out through the phases OFF, START, ON and STOP. PlayAudio and
 * StopAudio only set the phase and the fade speed. PlaySequence, started once per play from OFF,
 * applies the fade each frame; when the fade-out reaches zero it stops the source and returns to
 * OFF. Start must run before PlayAudio, since Start fetches the source.
 */
using UnityEngine;
using System.Collections;

public class LoopAudio : MonoBehaviour
{
    enum enumLoopAudioPhase
    {
        OFF,START,ON,STOP
    }

    AudioSource itsAudioSource;
    /// <summary>
    /// This is the source volume captured before play; the fade scales it by itsVolumeRate, which
    /// runs from 0 to 1.
    /// </summary>
    float itsBaseVolume;
    float itsVolumeRate;
    float itsVolumeSpeed;
    enumLoopAudioPhase itsPhase = enumLoopAudioPhase.OFF;
    bool isActive;

    void Start()
    {
        itsAudioSource = GetComponent<AudioSource>();
        itsBaseVolume = itsAudioSource.volume;
    }

    public void PlayAudio(float theDelay)
    {
        switch (itsPhase)
        {
            case enumLoopAudioPhase.OFF:
                itsPhase = enumLoopAudioPhase.START;

                if (0 < theDelay)
                {
                    itsVolumeRate = 0;
                    // Speed is full range per second, so a 0.25 s delay gives 4 per second;
                    // starting from a partial rate, the fade takes proportionally less time.
                    itsVolumeSpeed = 1 / theDelay;
                }
                else
                {
                    itsVolumeRate = 1;
                    itsVolumeSpeed = 1;
                }

                itsAudioSource.volume = itsBaseVolume * itsVolumeRate;

                StartCoroutine("PlaySequence");
                break;

            // Reverses a fade-out from its current rate. PlaySequence is still running, so no new
            // coroutine is started. START and ON are ignored here.
            case enumLoopAudioPhase.STOP:
                itsPhase = enumLoopAudioPhase.START;

                if (0 < theDelay)
                {
                    itsVolumeSpeed = 1 / theDelay;
                }
                else
                {
                    itsVolumeRate = 1;
                    itsVolumeSpeed = 1;
                }

                itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                break;
        }
    }

    public void StopAudio(float theDelay)
    {
        switch (itsPhase)
        {
            case enumLoopAudioPhase.START:
            case enumLoopAudioPhase.ON:
                itsPhase = enumLoopAudioPhase.STOP;

                if (0 < theDelay)
                {
                    itsVolumeSpeed = 1 / theDelay;
                }
                else
                {
                    // With no delay the rate is set to 0, and the next frame's step pushes it
                    // below 0, which ends the sequence.
                    itsVolumeRate = 0;
                    itsVolumeSpeed = 1;
                }
                break;
        }
    }

    IEnumerator PlaySequence()
    {
        itsAudioSource.Play();
        isActive = true;

        while (isActive)
        {
            switch (itsPhase)
            {
                case enumLoopAudioPhase.START:
                    itsVolumeRate += itsVolumeSpeed * Time.deltaTime;

                    if (1 < itsVolumeRate)
                    {
                        itsVolumeRate = 1;
                        itsPhase = enumLoopAudioPhase.ON;
                    }

                    itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                    break;

                case enumLoopAudioPhase.STOP:
                    itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;

                    if (itsVolumeRate < 0)
                    {
                        itsVolumeRate = 0;
                        isActive = false;
                    }

                    itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                    break;
            }

            // Skipping the yield lets the source stop on the same frame that the fade reaches 0.
            if (isActive)
            {
                yield return null;
            }
        }

        itsAudioSource.Stop();
        itsPhase = enumLoopAudioPhase.OFF;
    }
}
