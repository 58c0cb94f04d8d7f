/*
 * Shows a multi-page document whose pages are sprites loaded from a Resources folder. It fades its
 * canvas group in or out and switches the players' start canvases the opposite way. LoadFolder
 * loads the pages and shows the first; NextPage and PreviousPage step through them via DrawPage,
 * which keeps currentPage in range and then refreshes the navigation buttons.
 */
using UnityEngine;
using UnityEngine.UI;


public class PngReader : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Image image;
    public Button nextButton;
    public Button previousButton;
    public Button exitButton;

    private Sprite[] document;
    private int currentPage;

    public void LoadFolder(string name)
    {
        document = Resources.LoadAll<Sprite>("Documents/" + name);
        DrawPage(0);
        SetVisible(true);
    }

    public void NextPage()
    {
        DrawPage(currentPage + 1);
    }
    public void PreviousPage()
    {
        DrawPage(currentPage - 1);
    }

    void DrawPage(int pageNumber)
    {
        // An out-of-range request leaves the page unchanged but still refreshes the buttons, and
        // an empty folder keeps the previous sprite.
        if (pageNumber >= 0 && pageNumber < document.Length)
        {
            image.sprite = document[pageNumber];
            currentPage = pageNumber;
        }
        UpdateButton();
    }

    void UpdateButton()
    {
        // Checked first so that a one-page document, where page 0 is also the last page, disables
        // both buttons.
        if (currentPage == 0)
        {
            previousButton.interactable = false;
            nextButton.interactable = document.Length > 1;
        }
        else if (currentPage == document.Length - 1)
        {
            previousButton.interactable = true;
            nextButton.interactable = false;
        }
        else
        {
            previousButton.interactable = true;
            nextButton.interactable = true;
        }
    }

    public void SetVisible(bool visible)
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag(Tags.PLAYER);
        for (int i = 0; i < players.Length; i++)
        {
            players[i].GetComponent<Player_Setup>().SetStartCanvasVisible(!visible);
        }

        // Alpha alone would hide the viewer yet still catch clicks, so interactivity and raycast
        // blocking follow visibility too.
        canvasGroup.alpha = visible ? 1 : 0;
        canvasGroup.interactable = visible;
        canvasGroup.blocksRaycasts = visible;
    }
}
