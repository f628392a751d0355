/*
 * Each collision by an object named Hero switches the target of the object tagged LastMoveCube
 * between its start position and two units along +X. Update eases the cube toward that target.
 */
using UnityEngine;

public class Trans6 : MonoBehaviour {
	private Vector3 offset = new Vector3 (2, 0, 0);
	private float speed = 2f;
	private const bool ON = true;
	private const bool OFF = false;
	private bool state;
	private Vector3 beginPos;
	private Vector3 targetPos;
	private GameObject cube;
	// Use this for initialization
	void Start () {
		state = OFF;
		cube = GameObject.FindWithTag("LastMoveCube");
		if (cube == null) {
			Debug.Log (" Can't find LastMoveCube");
		}
		beginPos = cube.transform.position;
		targetPos = beginPos;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (targetPos != cube.transform.position) {
			// Each frame covers speed * deltaTime of the remaining gap, about 3.3% at 60 fps, so
			// the cube slows as it nears the target.
			cube.transform.Translate ((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
		}
	
	}

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.name.Equals ("Hero")) {
			if (state == OFF) {
				targetPos = beginPos + offset;
			} else {
				targetPos = beginPos;
			}
			state = !state;
		}
		
	}
}
