using UnityEngine;

public class SelfRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	 
	// Update is called once per frame
	void Update () {
		this.transform.Rotate(Vector3.up , Time.deltaTime*120,Space.World);
	
	}
}
