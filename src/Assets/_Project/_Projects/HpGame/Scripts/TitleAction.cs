/*
 * Shows the title sprite and the version text from a text asset, then destroys the label and this
 * object after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleAction : MonoBehaviour
{
    public Text itsVersionDisplay;
    public TextAsset itsVersionText;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetTitle();
        itsVersionDisplay.text = itsVersionText.text;
        StartCoroutine("TitleSequence");
    }

    System.Collections.IEnumerator TitleSequence()
    {
        yield return new WaitForSeconds(1f);

        Destroy(itsVersionDisplay.gameObject);
        Destroy(gameObject);
    }
}
