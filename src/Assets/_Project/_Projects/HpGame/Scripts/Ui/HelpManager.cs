/*
 * Shows a help panel with four pages cut from one alpha texture, switched by a UiTabButton on the
 * same object. The sprites are built on the first OpenHelp, so a page chosen before that is only
 * stored and is applied once they exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    public GameObject itsPanel;
    public Image itsContent;
    public Texture2D itsAlphaTexture;

    Sprite[] itsHelpContents;

    int itsCurrentPage;

    void Start()
    {
        GetComponent<UiTabButton>().SetDelegate(PageMove);
    }

    void PageMove(int thePage)
    {
        itsCurrentPage = thePage;

        // Before the first OpenHelp there are no sprites yet; MakeSprites later uses the page
        // stored above.
        if (itsHelpContents != null)
        {
            itsContent.sprite = itsHelpContents[thePage];
        }
    }

    public void OpenHelp()
    {
        if (itsHelpContents == null)
        {
            MakeSprites();
        }

        itsPanel.SetActive(true);
    }

    void MakeSprites()
    {
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        float unit = 100;
        SpriteMeshType meshType = SpriteMeshType.FullRect;

        itsHelpContents = new Sprite[4];

        Texture2D texture = AlphaTextureUtil.MakeWhiteTexture(itsAlphaTexture);

        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 2; i++)
            {
                int index = j * 2 + i;

                // Cuts a 2x2 grid of 480x430 cells on a 512-pixel stride. Texture y counts from
                // the bottom, so j = 0 is the upper row at y 578: index 0 is top-left and 3 is
                // bottom-right. The texture must be at least 1008 pixels on each side.
                Rect rect = new Rect(16 + i * 512, 578 - j * 512, 480, 430);
                // Each sprite uses 100 pixels per unit, a centered pivot, no extrusion and a
                // full-rect mesh.
                itsHelpContents[index] = Sprite.Create(texture, rect, pivot, unit, 0, meshType);
            }
        }

        // Shows the page stored by PageMove, or page 0 if none was chosen.
        itsContent.sprite = itsHelpContents[itsCurrentPage];
    }

    public void CloseHelp()
    {
        itsPanel.SetActive(false);
    }
}
