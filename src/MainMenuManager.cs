/*
 * Drives the main menu by switching between canvas groups. Each navigation method hides every
 * group and then shows a single one, while the loading and error views are layered on top without
 * hiding the others. A network error reported by NetworkManager_Custom swaps the loading animation
 * for the loading sub-panel. Unsubscribing in OnDestroy keeps the static error event from reaching
 * a destroyed menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {


	public CanvasGroup main;
	public CanvasGroup gameMode;
	public CanvasGroup connection;
	public CanvasGroup credits;
	public CanvasGroup loading;
	public CanvasGroup loadingSub;
	public CanvasGroup loadingAnim;


	public Animator CreditAnimator;

	public Button host;
	public Button client;
	public Button solo;


	// Use this for initialization
	void Start () {
		NetworkManager_Custom.OnError += ToError;
		AudioManager.Instance.PlayEvent(SoundEvent.MENU_START);
	}

	// The event is static: a menu left behind must not be called on errors.
	void OnDestroy () {
		NetworkManager_Custom.OnError -= ToError;
	}

	public void OnMoreOnParticles()
	{
		Debug.Log(Application.dataPath);

		// Opens a PDF in the application's data folder through a file URL.
		Application.OpenURL("file:///"+Application.dataPath+"/docs/MoreOnParticles.pdf");
	}

	public void ToGameMode()
	{
		HideAll();
		SetCanvasVisible(gameMode, true);
	}

	public void ToConnection()
	{
		HideAll();
		SetCanvasVisible(connection, true);
	}

	public void ToMain()
	{
		HideAll();
		SetCanvasVisible(main, true);
	}

	public void ToCredits()
	{
		HideAll();
		SetCanvasVisible(credits, true);
		CreditAnimator.SetTrigger("Credits");
	}

	public void Quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Unlike the other navigation methods, this does not call HideAll, so the current panel stays
	/// visible beneath the loading overlay.
	/// </summary>
	public void ToLoading()
	{
		SetCanvasVisible(loading, true);
		SetCanvasVisible(loadingAnim, true);
	}

	/// <summary>
	/// Leaves the loading group as it is and replaces only its animation with the sub-panel.
	/// </summary>
	public void ToError()
	{
		SetCanvasVisible(loadingAnim, false);
		SetCanvasVisible(loadingSub, true);
	}

	public void ToTraining()
	{
		// Loads the scene at build index 2.
		Application.LoadLevel(2);
	}

	private void HideAll()
	{
		
		SetCanvasVisible(main, false);
		SetCanvasVisible(gameMode, false);
		SetCanvasVisible(connection, false);
		SetCanvasVisible(credits, false);
		SetCanvasVisible(loading ,false);
		SetCanvasVisible(loadingSub , false);
		SetCanvasVisible(loadingAnim ,false);
	}

	/// <summary>
	/// A group is shown or hidden through its alpha, interactivity and raycast blocking together,
	/// so a hidden group stays in the hierarchy but cannot be seen or clicked.
	/// </summary>
	private void SetCanvasVisible(CanvasGroup c, bool visible)
	{
		c.alpha = visible? 1:0;
		c.interactable = visible;
		c.blocksRaycasts= visible;
	}
}
