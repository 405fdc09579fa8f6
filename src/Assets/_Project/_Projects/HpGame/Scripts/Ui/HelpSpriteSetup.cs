/*
 * Assigns the shared dialog sprites to the children of the HelpPanel child once, at Awake, and
 * then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpSpriteSetup : MonoBehaviour
{
    void Awake()
    {
        Sprite[] buttonSprites = DialogSpriteProvider.GetButtons();
        Sprite[] tabLabels = DialogSpriteProvider.GetTabLabel();
        Sprite tabLine = DialogSpriteProvider.GetTabLine();

        // Each Find looks up a direct child by name, so renaming a child in the scene makes Find
        // return null and the setup fails there.
        Transform helpPanel = transform.Find("HelpPanel");

        helpPanel.GetComponent<Image>().sprite = DialogSpriteProvider.GetPlane();
        helpPanel.Find("PageLine").GetComponent<Image>().sprite = tabLine;

        // The four page tab buttons share button style 4, and the close button uses style 0.
        UiSpriteUtil.SetupButtonS(helpPanel.Find("PageButton1"), buttonSprites, 4);
        UiSpriteUtil.SetupButtonS(helpPanel.Find("PageButton2"), buttonSprites, 4);
        UiSpriteUtil.SetupButtonS(helpPanel.Find("PageButton3"), buttonSprites, 4);
        UiSpriteUtil.SetupButtonS(helpPanel.Find("PageButton4"), buttonSprites, 4);

        UiSpriteUtil.SetupButtonS(helpPanel.Find("CloseButton"), buttonSprites, 0);

        // Tab labels 0 to 3 go in order to PageLabel1 to PageLabel4.
        helpPanel.Find("PageLabel1").GetComponent<Image>().sprite = tabLabels[0];
        helpPanel.Find("PageLabel2").GetComponent<Image>().sprite = tabLabels[1];
        helpPanel.Find("PageLabel3").GetComponent<Image>().sprite = tabLabels[2];
        helpPanel.Find("PageLabel4").GetComponent<Image>().sprite = tabLabels[3];

        // Destroy(this) removes only this component, not the GameObject, so the setup runs once
        // per instance.
        Destroy(this);
    }
}
