/*
 * Loads scene 15 when an object tagged Hero enters this trigger.
 */
using UnityEngine;

public class die5new : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {
			Application.LoadLevel("15");
		}
	}
}
