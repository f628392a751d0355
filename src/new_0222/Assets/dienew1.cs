/*
 * Loads scene 10new when an object tagged Hero enters this trigger.
 */
using UnityEngine;

public class dienew1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {
			Application.LoadLevel("10new");
		}
	}
}
