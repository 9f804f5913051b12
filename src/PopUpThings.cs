/*
 * Hides five linked objects on start; a click on this object shows them, hides this object and
 * opens appUrl.
 */
using UnityEngine;

public class PopUpThings : MonoBehaviour {
	public GameObject Play;
	public GameObject Rate;
	public GameObject NewLevel;
	public GameObject RemoveApps;
	public GameObject LeaderBoard;
	public string appUrl = "https://play.google.com/store/apps/details?id=com.example.app&hl=en";

	void Start () {
		Play.SetActive(false);
		Rate.SetActive(false);
		NewLevel.SetActive(false);

		RemoveApps.SetActive(false);
		LeaderBoard.SetActive(false);
	}

	/// <summary>
	/// Fires only when this object has a collider that receives the click.
	/// </summary>
	void OnMouseDown () {
		
		Play.SetActive(true);
		Rate.SetActive(true);
		NewLevel.SetActive(true);

		RemoveApps.SetActive(true);
		LeaderBoard.SetActive(true);
		// Hiding this object stops a second click from opening the page again.
		this.gameObject.SetActive(false);
		Application.OpenURL(appUrl);
	}
}
