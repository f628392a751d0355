/*
 * A Hero entering this trigger loads scene 03new and is destroyed after three seconds.
 */
using UnityEngine;

public class wingo103 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {	
			Destroy(other.gameObject, 3.0f);
			Application.LoadLevel ("03new");
			
		}		
	}
}
