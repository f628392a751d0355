using UnityEngine;

public class GameManager1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Quits as soon as this object starts; the editor ignores Application.Quit.
		Application.Quit ();
	}
	
}
