/*
 * Moves this object back and forth between beginPos and finalPos at StepPerSec units per second,
 * turning it 180 degrees about the Y axis at each end. Start snaps the object to beginPos, and
 * direction records which end it is heading for.
 */
using UnityEngine;

public class MonsterMove : MonoBehaviour {

	private const int FRAQUENCY  = 120;
	public Vector3 beginPos = new Vector3(0f,0f,0f);
	public Vector3 finalPos = new Vector3(0f,0f,0f);
	public float StepPerSec = 2.0f;
	private bool direction = true;
	// Use this for initialization
	void Start () {
		this.transform.Translate(this.beginPos-this.transform.position, Space.World);
		direction = true;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(direction){
			if( Vector3.Distance(this.transform.position, this.finalPos) > 0.01f ){
				// ClampMagnitude caps each step at StepPerSec * deltaTime without overshooting; at
				// 2 units/s and 60 fps that is about 0.033 units per frame.
				this.transform.Translate(Vector3.ClampMagnitude(finalPos - this.transform.position, StepPerSec * Time.deltaTime), Space.World);
			}else{
				direction = false;
				this.transform.Rotate(new Vector3(0f,1f,0f),180);
				// Snaps exactly onto the end point to close the remaining gap of up to 0.01 units.
				this.transform.Translate(this.finalPos-this.transform.position, Space.World);
			}
		}else{
			if( Vector3.Distance(this.transform.position, this.beginPos) > 0.01f ){
				this.transform.Translate(Vector3.ClampMagnitude(beginPos - this.transform.position, StepPerSec * Time.deltaTime), Space.World);
			}else{
				direction = true;
				this.transform.Rotate(new Vector3(0f,1f,0f),180);
				this.transform.Translate(this.beginPos-this.transform.position, Space.World);
			}
		}
	}
}
