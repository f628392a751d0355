/*
 * Sets the Trans3 flag on moveCube to 1 on the first and every later odd-numbered Hero collision,
 * and nothing here sets it back.
 */
using UnityEngine;

public class Trans4 : MonoBehaviour {

	private const bool ON = true;
	private const bool OFF = false;
	
	private bool state;

	public GameObject moveCube;
	Trans3 trans3;
	// Use this for initialization
	void Start () {
		trans3 = moveCube.GetComponent<Trans3>();
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name.Equals("Hero")){
			if(state.Equals(OFF))
			{			
				trans3.setFlag(1);	
			}
			state = !state;
		}
	}
}
