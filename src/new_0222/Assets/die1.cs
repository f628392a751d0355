/*
 * A Hero entering this trigger sets the static flag_scense.flag_1 to 2 and loads scene 11.
 */
using UnityEngine;

public class flag_scense{
	public static int flag_1=0;
}

public class die1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hero") {
			flag_scense.flag_1=2;
			Application.LoadLevel("11");
		}
	}
}
