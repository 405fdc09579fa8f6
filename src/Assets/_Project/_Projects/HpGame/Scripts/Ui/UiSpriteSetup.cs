/*
 * Assigns sprites from GameSpriteProvider to the main UI's timer, try counter, buttons and status
 * images, each found by child name. It then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpriteSetup : MonoBehaviour
{
    void Awake()
    {
        Sprite[] uidigit = GameSpriteProvider.GetUiDigitsN();
        Sprite[] buttons = GameSpriteProvider.GetUiButtons();

        Transform parent = transform;

        Transform timerDisplay = parent.Find("TimerDisplay");
        parent.Find("TryCountDisplay").GetComponent<UiImageBar2>().SetSprite(GameSpriteProvider.GetTryCount());
        timerDisplay.GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        timerDisplay.Find("Dot").GetComponent<Image>().sprite = GameSpriteProvider.GetUiDotN();

        // The last argument is each button's start index in the shared button sprite array; the
        // values are spaced four apart.
        UiSpriteUtil.SetupButtonS(parent.Find("StartButton"), buttons, 0);
        UiSpriteUtil.SetupButtonS(parent.Find("QuitButton"), buttons, 20);
        UiSpriteUtil.SetupButtonS(parent.Find("HelpButton"), buttons, 16);
        UiSpriteUtil.SetupButtonS(parent.Find("RecordButton"), buttons, 4);
        UiSpriteUtil.SetupButtonS(parent.Find("AudioButton"), buttons, 12);
        UiSpriteUtil.SetupButtonS(parent.Find("WinSizeButton"), buttons, 8);

        parent.Find("TimeOutDisp").GetComponent<Image>().sprite = GameSpriteProvider.GetTimeOut();
        parent.Find("RecordUpMark").GetComponent<Image>().sprite = GameSpriteProvider.GetRecordUp();

        // Only this component is destroyed; the UI objects remain.
        Destroy(this);
    }
}
