/*
 * Loads scene 10 when the Hero enters this trigger, while a Bullet entering destroys this object
 * instead.
 */
using UnityEngine;

public class die4 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {
			Application.LoadLevel("10");
		}else if(other.tag=="Bullet"){
			Destroy(this.gameObject);
		}
	}
}
