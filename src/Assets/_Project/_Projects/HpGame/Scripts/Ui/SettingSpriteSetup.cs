/*
 * Assigns sprites from the sprite providers to the record panel and to the setting panel's audio
 * and window-size windows, finding each element by child name. It then removes itself. Running in
 * Awake gives the elements their sprites before Start methods run.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingSpriteSetup : MonoBehaviour
{
    void Awake()
    {
        // Uses the D digit and dot sprites, while UiSpriteSetup uses the N set for the timer.
        Sprite[] uidigit = GameSpriteProvider.GetUiDigitsD();

        Sprite[] buttonSprites = DialogSpriteProvider.GetButtons();
        Sprite[] labelSprites = DialogSpriteProvider.GetUiLabel();
        Sprite[] frames = DialogSpriteProvider.GetFrame();
        Sprite dot = GameSpriteProvider.GetUiDotD();
        Sprite plane = DialogSpriteProvider.GetPlane();

        // Find looks only at direct children, so AudioWindow and WinSizeWindow are searched for
        // under SettingPanel.
        Transform recordPanel = transform.Find("RecordPanel");
        Transform settingPanel = transform.Find("SettingPanel");
        Transform audioWindow = settingPanel.Find("AudioWindow");
        Transform winSizeWindow = settingPanel.Find("WinSizeWindow");

        recordPanel.GetComponent<Image>().sprite = plane;

        // Each of the eight record displays gets the same digit sprites here and the same dot
        // sprite below.
        recordPanel.Find("RecordDisplay1").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay2").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay3").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay4").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay5").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay6").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay7").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);
        recordPanel.Find("RecordDisplay8").GetComponent<NumberDisplay>().SetDigitSprites(uidigit);

        recordPanel.Find("RecordDisplay1").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay2").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay3").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay4").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay5").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay6").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay7").Find("Dot").GetComponent<Image>().sprite = dot;
        recordPanel.Find("RecordDisplay8").Find("Dot").GetComponent<Image>().sprite = dot;

        recordPanel.Find("RecordPrev").GetComponent<Image>().sprite = GameSpriteProvider.GetRecordPrev();
        recordPanel.Find("RecordFrame").GetComponent<Image>().sprite = GameSpriteProvider.GetRecordFrame();
        recordPanel.Find("RecordLabel").GetComponent<Image>().sprite = GameSpriteProvider.GetRecordLabel();

        // Every close button uses button index 0, and both windows use frames[0]. The labels
        // differ: index 0 for audio and 1 for window size.
        UiSpriteUtil.SetupButtonS(recordPanel.Find("CloseButton"), buttonSprites, 0);

        settingPanel.GetComponent<Image>().sprite = plane;

        audioWindow.GetComponent<Image>().sprite = frames[0];
        audioWindow.Find("AudioLabel").GetComponent<Image>().sprite = labelSprites[0];
        UiSpriteUtil.SetupSliderT(audioWindow.Find("AudioSlider"), DialogSpriteProvider.GetSlider());
        UiSpriteUtil.SetupButtonS(audioWindow.Find("CloseButton"), buttonSprites, 0);

        winSizeWindow.GetComponent<Image>().sprite = frames[0];
        winSizeWindow.Find("WinSizeLabel").GetComponent<Image>().sprite = labelSprites[1];
        UiSpriteUtil.SetupButtonS(winSizeWindow.Find("CloseButton"), buttonSprites, 0);
        // The toggles are set up from the window itself, not from a named child.
        UiSpriteUtil.SetupTogglesT(winSizeWindow, DialogSpriteProvider.GetToggle());

        // Destroying only the component, not the game object, leaves the panels in place.
        Destroy(this);
    }
}
