/*
 * Opens and closes the record panel and the audio and window-size windows, which share one setting
 * panel. Each Open call activates its window together with that panel, and each Close call
 * deactivates both.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour
{
    public GameObject itsSettingPanel;
    public GameObject itsRecordPanel;

    GameObject itsAudioWindow;
    GameObject itsWinSizeWindow;

    void Start()
    {
        Transform tf = itsSettingPanel.transform;

        // The windows are found by child name, so renaming them in the hierarchy breaks this
        // lookup.
        itsAudioWindow = tf.Find("AudioWindow").gameObject;
        itsWinSizeWindow = tf.Find("WinSizeWindow").gameObject;
    }

    public void OpenRecord()
    {
        itsRecordPanel.SetActive(true);
    }

    public void OpenAudio()
    {
        itsAudioWindow.SetActive(true);
        itsSettingPanel.SetActive(true);
    }

    public void OpenWinSize()
    {
        itsWinSizeWindow.SetActive(true);
        itsSettingPanel.SetActive(true);
    }

    public void CloseRecord()
    {
        itsRecordPanel.SetActive(false);
    }

    public void CloseAudio()
    {
        itsSettingPanel.SetActive(false);
        itsAudioWindow.SetActive(false);
    }

    public void CloseWinSize()
    {
        itsSettingPanel.SetActive(false);
        itsWinSizeWindow.SetActive(false);
    }
}
