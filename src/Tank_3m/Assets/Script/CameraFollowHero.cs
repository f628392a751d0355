/*
 * Each frame, places the camera at a stored offset and rotation relative to the Hero-tagged
 * object. While LeftAlt is held, horizontal mouse movement orbits the camera around the hero, and
 * the new offset and rotation are stored. Releasing LeftAlt snaps back to the offset and rotation
 * captured in Start.
 */
using UnityEngine;

public class CameraFollowHero : MonoBehaviour {
	
	private Vector3 offset;
	private GameObject hero;  
	private Quaternion angles;
	private bool state;
	private float rotate_angle;
	private Vector3 beginOffset;
	private Quaternion beginAngles;
	private float last_X = -1;
	
	void Start () {         
		hero = GameObject.FindWithTag("Hero");    
		offset = this.transform.position - hero.transform.position;   
		angles = this.transform.rotation;
		beginOffset = offset;
		beginAngles = angles;
		last_X = Input.mousePosition.x;
		state = false;
	}  
	
	
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.LeftAlt)){
			state = true;
		}
		
		if(Input.GetKeyUp(KeyCode.LeftAlt)){
			state = false;
			Vector3 temp = beginOffset + hero.transform.position - this.transform.position;
			
			this.transform.Translate(temp, Space.World);
			this.transform.rotation = beginAngles;
			
			angles = beginAngles;
			offset = beginOffset;
		}
		
		if(state){
			
			rotate_angle = Input.mousePosition.x - last_X;
			
			// Each pixel of horizontal mouse movement turns the camera 1/8 degree; for example,
			// moving 40 pixels left gives -(-40/8), which is +5 degrees about world up.
			this.transform.RotateAround(hero.transform.position, Vector3.up, -(rotate_angle/8));
			offset = this.transform.position - hero.transform.position;
			angles = this.transform.rotation;
			
		}else{
			
			// Translating by the gap between the target and the current position puts the camera
			// exactly at the hero's position plus the offset.
			Vector3 temp=offset+hero.transform.position- this.transform.position;
			
			
			this.transform.Translate(temp, Space.World);
			
			this.transform.rotation= angles;
			
			rotate_angle = 0;
		}
		
		last_X = Input.mousePosition.x;
	}
}
