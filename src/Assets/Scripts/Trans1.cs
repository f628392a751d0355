/*
 * Each time an object named Hero collides with this object, the floor tagged FirstMoveFloors
 * toggles between its start position and 3 units above it, easing toward the current target.
 */
using UnityEngine;

public class Trans1 : MonoBehaviour
{
	private const bool ON = true;
	private const bool OFF = false;

	private bool state;
	
	Vector3 beginPos;
	Vector3 targetPos;
	Vector3 offset = new Vector3(0, 3, 0);
	
	GameObject cube;
	private float speed = 2;
	
	// Use this for initialization
	void Start () {
		state = false;
		cube = GameObject.FindWithTag("FirstMoveFloors");
		
		if (cube == null){
			print(" Can't find FirstMoveFloors");
		}
		
		beginPos = cube.transform.position;
		targetPos = beginPos;
	}
	
	// Update is called once per frame
	void Update () {
		if (targetPos != cube.transform.position)
		{
			// Each frame the floor moves a fraction of the remaining gap, equal to speed times
			// frame time, so the steps shrink near the target.
			cube.transform.Translate ((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name.Equals("Hero")){
			if(!state)
			{
				targetPos = beginPos + offset;
			}
			else
			{
				targetPos = beginPos;							
			}
			state = !state;
		}
	}
}
