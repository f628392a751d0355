/*
 * A Hero entering this trigger loads scene 0303 and is destroyed after three seconds.
 */
using UnityEngine;

public class wingo1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {	
			Destroy(other.gameObject, 3.0f);
			Application.LoadLevel ("0303");		
		}		
	}
}
