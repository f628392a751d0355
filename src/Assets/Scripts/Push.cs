/*
 * Lets the hero push this box one unit along x or z with W, S, A or D. Update checks that the hero
 * is level with the box and adjacent on the correct side. PushMove then looks up neighbouring
 * cells in the box list rebuilt by GetAllBoxs. It either slides the box, or slides it and drops it
 * one unit into a gap, and sets Global.hero_state.
 */
using UnityEngine;

public class Push : MonoBehaviour {
	
	public GameObject hero;
	Vector3 heroTransform;
	Vector3 cubeTransform;
	Vector3 move;

	Transform[] all_boxs;

	// Use this for initialization

	void Start () {
		if (hero == null)
		{
			hero=GameObject.FindGameObjectWithTag("Hero");
		}

		GetAllBoxs();

	}
	
	// Update is called once per frame
	void Update () {
		// A hero more than 0.9 units above or below the box cannot push it, so no keys are read.
		if ( Mathf.Abs(hero.transform.position.y - transform.position.y) > 0.9f ) {
			return;
		}
		GetAllBoxs();

		if(Input.GetKeyDown(KeyCode.W))
		{
			heroTransform = hero.transform.position;
			cubeTransform = transform.position;
			// The hero must be 0.5 to 1.5 units on the +x side and in line on z. For example, hero
			// x 4 and box x 3 give 1, so the box goes toward -x.
			if(heroTransform.x-cubeTransform.x>0.5f && heroTransform.x-cubeTransform.x<1.5f && Mathf.Abs(heroTransform.z-cubeTransform.z)<0.1f)
			{
				PushMove(new Vector3(-1,-1,0), 0);
			}
		}

		if(Input.GetKeyDown(KeyCode.S))
		{
			heroTransform = hero.transform.position;
			cubeTransform = transform.position;
			if(heroTransform.x-cubeTransform.x<-0.5f && heroTransform.x-cubeTransform.x>-1.5f && Mathf.Abs(heroTransform.z-cubeTransform.z)<0.1f)
			{
				PushMove(new Vector3(1,-1,0), 0);
			}
		}
		
		if(Input.GetKeyDown(KeyCode.A))
		{
			heroTransform = hero.transform.position;
			cubeTransform = transform.position;
			if(heroTransform.z-cubeTransform.z>0.5f && heroTransform.z-cubeTransform.z<1.5f && Mathf.Abs(heroTransform.x-cubeTransform.x)<0.1f)
			{
				PushMove(new Vector3(0,-1,-1), 1);
			}
		}

		if(Input.GetKeyDown(KeyCode.D))
		{
			heroTransform = hero.transform.position;
			cubeTransform = transform.position;
			if(heroTransform.z-cubeTransform.z<-0.5f && heroTransform.z-cubeTransform.z>-1.5f && Mathf.Abs(heroTransform.x-cubeTransform.x)<0.1f)
			{
				PushMove(new Vector3(0,-1,1), 1);
			}
		}
		
	}
	
	private void PushMove(Vector3 vec, int flag)
	{
		// vec has y -1, so heroRay is the cell under the target, and normalRay is the target cell
		// itself.
		Vector3 heroRay = transform.position + vec;
		Transform two_block = FindTransformWithPos(heroRay);
		
		Vector3 normalRay = transform.position + new Vector3(vec.x, 0, vec.z);
		Transform one_block = FindTransformWithPos(normalRay);

		// ext path
		if (two_block != null && (!two_block.tag.Equals("UnWalkableBox")) && one_block == null)
		{			
			if (flag == 0)
				move = new Vector3(vec.x,0,0);
			else
				move = new Vector3(0,0,vec.z);

			transform.Translate(move, Space.World);
			Global.hero_state = Global.Push;
		} 
		else
			// entrence
			if(two_block == null && (Mathf.Abs(cubeTransform.y - heroTransform.y) < 0.1))
			{				
				if (flag == 0)
					move = new Vector3(vec.x,0,0);
				else
					move = new Vector3(0,0,vec.z);
				transform.Translate(move, Space.World);
				move = new Vector3(0, -1f, 0);
				transform.Translate(move, Space.World);
				Global.hero_state = Global.Push;
			}
		
		GetAllBoxs();
	}

	void GetAllBoxs()
	{
		string[] tags = {"Box", "Box1", "Box2", "Box3", "Box4"};
		
		int length = 0;
		int num = 0;
		for (int i = 0; i < tags.Length; i++)
		{
			GameObject StaticObj = GameObject.FindWithTag(tags[i]);
			// GetComponentsInChildren includes the tagged object itself, so group roots can be
			// found too.
			Transform[] everybox1 = StaticObj.GetComponentsInChildren<Transform>();
			num += everybox1.Length;
		}
		
		all_boxs = new Transform[num];
		
		for (int i = 0; i < tags.Length; i++)
		{
			GameObject StaticObj = GameObject.FindWithTag(tags[i]);
			Transform[] everybox1 = StaticObj.GetComponentsInChildren<Transform>();
			
			for (int j = 0; j < everybox1.Length; j++) {
				all_boxs[j+length] = everybox1[j];
			}
			length += everybox1.Length;
		}
	}
	
	
	Transform FindTransformWithPos(Vector3 pos){
		for (int i=0; i<all_boxs.Length; i++){
			// The first box within 0.1 units of pos wins, and null means the cell is empty.
			if (Vector3.Distance(pos, all_boxs[i].position) < 0.1){
				return all_boxs[i];
			}
		}
		return null;
	}

}
