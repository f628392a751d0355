/*
 * A Hero-tagged collider entering this trigger is destroyed after three seconds. It also sets
 * weizhi.flag0303, which return0302 checks on start, and loads scene 0302.
 */
using UnityEngine;

public class return0303 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {
			Destroy(other.gameObject, 3.0f);
			weizhi.flag0303 = 1;
			Application.LoadLevel("0302");
		
		}
	}


}
