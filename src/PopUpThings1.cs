/*
 * A click shows five linked objects, then hides this object and its parent; nothing is hidden at
 * start.
 */
using UnityEngine;

public class PopUpThings1 : MonoBehaviour {
	public GameObject Play;
	public GameObject Rate;
	public GameObject NewLevel;
	public GameObject RemoveApps;
	public GameObject LeaderBoard;





	void OnMouseDown () {
		
		Play.SetActive(true);
		Rate.SetActive(true);
		NewLevel.SetActive(true);

		RemoveApps.SetActive(true);
		LeaderBoard.SetActive(true);
		this.gameObject.SetActive(false);
		// Needs a parent transform, or this line throws.
		this.gameObject.transform.parent.gameObject.SetActive(false);
	}
}
