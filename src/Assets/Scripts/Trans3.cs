/*
 * Each Hero collision moves the object tagged ThirdMoveCube 3 units toward -z, or back on the next
 * one. Once setFlag makes flag 1, Update overrides the target every frame.
 */
using UnityEngine;

public class Trans3 : MonoBehaviour
{
	private const bool ON = true;
	private const bool OFF = false;

	private bool state;
	
	Vector3 beginPos;
	Vector3 targetPos;
	public int flag = 0;
	Vector3 offset1 = new Vector3(0, 0, -3); 
	Vector3 offset2 = new Vector3(0, 0, 3); 
	Vector3 offset3 = new Vector3(-5, 0, 0); 
	
	GameObject cube;
	private float speed = 2;

	// Use this for initialization
	void Start () {
		state = false;
		cube = GameObject.FindWithTag("ThirdMoveCube");		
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
		
		// With flag 1, offset1 and offset2 cancel. Below z -0.02 the cube heads back to beginPos,
		// and above it the target becomes beginPos plus 5 units toward -x.
		if(flag == 1 && cube.transform.position.z > -0.02f)
		{
			targetPos = beginPos + offset1 + offset2 + offset3;
		}
		else
		{
			if(flag == 1)
				targetPos = beginPos + offset1 + offset2;
		}
	}

	public void setFlag(int i)
	{
		flag = i;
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
