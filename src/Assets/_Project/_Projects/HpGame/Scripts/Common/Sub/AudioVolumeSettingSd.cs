/*
 * Lets a slider set the volume position of the AudioVolumeManager on the same object while a
 * looping test sound plays. Each slider change sets a target, and a single coroutine eases the
 * applied position toward it. Once the mouse is released and the target is reached, it saves and
 * fades the sound out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AudioVolumeSettingSd : MonoBehaviour
{
    public Slider itsAudioVolumeSlider;
    public Text itsAudioVolumeDisplay;
    public bool isSelfAvail;

    AudioVolumeManager itsAudioVolumeManager;
    LoopAudio itsLoopAudio;
    /// <summary>
    /// Target is the latest slider value; current is the value applied to the manager, and it
    /// trails the target.
    /// </summary>
    float itsTargetPosition;
    float itsCurrentPosition;

    bool isOperationAvail;
    bool isAudioTestOn;

    void Awake()
    {
        itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
        itsLoopAudio = GetComponent<LoopAudio>();
    }

    void Start()
    {
        itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
        itsCurrentPosition = itsTargetPosition;
        // SetValueWithoutNotify keeps this initial sync from calling ChangeAudioVolume and
        // starting the test sound.
        itsAudioVolumeSlider.SetValueWithoutNotify(itsCurrentPosition);

        if (itsAudioVolumeDisplay)
        {
            // The label shows a tenth of the position, so 750 shows 75.
            itsAudioVolumeDisplay.text = (itsCurrentPosition / 10).ToString("N0");
        }

        SetOperationAvail(isSelfAvail);
    }

    public void SetOperationAvail(bool theValue)
    {
        isOperationAvail = theValue;
        itsAudioVolumeSlider.interactable = theValue;
    }

    public void ChangeAudioVolume(float theValue)
    {
        if (isOperationAvail)
        {
            // Only the first change of a drag starts the sound and the coroutine; later changes
            // just move the target until isAudioTestOn is cleared at the end of the sequence.
            if (!isAudioTestOn)
            {
                itsLoopAudio.PlayAudio(0.25f);
                isAudioTestOn = true;
                // The coroutine is started by name, so renaming AudioTestSequence breaks this
                // call.
                StartCoroutine("AudioTestSequence");
            }

            itsTargetPosition = theValue;

            if (itsAudioVolumeDisplay)
            {
                itsAudioVolumeDisplay.text = Mathf.RoundToInt(theValue / 10f).ToString();
            }
        }
    }

    IEnumerator AudioTestSequence()
    {
        // The loop keeps running while the button is held, so the save waits until the drag ends
        // and the position has caught up.
        while (Input.GetMouseButton(0) || (itsTargetPosition != itsCurrentPosition))
        {
            if (itsTargetPosition != itsCurrentPosition)
            {
                if (itsTargetPosition < itsCurrentPosition)
                {
                    // The position moves 4000 units per second and is clamped so it never
                    // overshoots; at 60 fps each step is about 67.
                    itsCurrentPosition -= 4000f * Time.deltaTime;

                    if (itsCurrentPosition < itsTargetPosition)
                    {
                        itsCurrentPosition = itsTargetPosition;
                    }
                }
                else
                {
                    itsCurrentPosition += 4000f * Time.deltaTime;

                    if (itsTargetPosition < itsCurrentPosition)
                    {
                        itsCurrentPosition = itsTargetPosition;
                    }
                }

                itsAudioVolumeManager.SetVolumePosition(Mathf.RoundToInt(itsCurrentPosition));
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        itsAudioVolumeManager.SavePrefs();

        isAudioTestOn = false;
        itsLoopAudio.StopAudio(0.5f);
    }
}
