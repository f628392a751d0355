/*
 * A Hero collision sends the object tagged SecTransCube 2 units along +z, or back on the next
 * collision. Once it passes world z 1.98, it is redirected 4 units down as well.
 */
using UnityEngine;

public class Trans2 : MonoBehaviour
{
	private const bool ON = true;
	private const bool OFF = false;

	private bool state;
	
	Vector3 beginPos;
	Vector3 targetPos;
	Vector3 offset1 = new Vector3(0, 0, 2); 
	Vector3 offset2 = new Vector3(0, -4, 0); 
	
	GameObject cube;
	private float speed = 2;
	
	// Use this for initialization
	void Start () {
		state = false;
		cube = GameObject.FindWithTag("SecTransCube");
		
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
			cube.transform.Translate ((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
		}
		
		// This is checked every frame, so while z stays above 1.98 this target overrides any
		// collision toggle.
		if(cube.transform.position.z > 1.98f)
		{
			targetPos = beginPos + offset1 + offset2; 
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.name.Equals("Hero")){
			if(!state)
			{
				targetPos = beginPos + offset1;
			}
			else
			{
				targetPos = beginPos;
			}

			state = !state;
		}
	}
}
