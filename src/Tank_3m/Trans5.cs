/*
 * Any collision with this object, whatever the collider, switches the target of the object tagged
 * FourthMoveCube between its start position and MoveY units along world Y. Update eases the cube
 * toward that target by speed * deltaTime of the gap each frame.
 */
using UnityEngine;

public class Trans5 :MonoBehaviour {
	private Vector3 offset = new Vector3 (0, 0, 0);
	private float speed = 2f;
	private const bool ON = true;
	private const bool OFF = false;
	private bool state;
	public float MoveY;
	private Vector3 beginPos;
	private Vector3 targetPos;
	private GameObject cube;
	// Use this for initialization
	void Start () {
		state = OFF;
		cube = GameObject.FindWithTag("FourthMoveCube");
		if (cube == null) {
			Debug.Log (" Can't find FourthMoveCube");
		}
		beginPos = cube.transform.position;
		targetPos = beginPos;
		// Index 1 is Y, which gives the offset (0, MoveY, 0); MoveY is read only here.
		offset [1] = MoveY;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (targetPos != cube.transform.position) {
			cube.transform.Translate ((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
		}
	
	}

	void OnCollisionEnter(Collision collision){
		Debug.Log ("collision");
		if (state == OFF) {
			targetPos = beginPos + offset;
		}else{
			targetPos = beginPos;
		}
		state = !state;

	}
}
