/*
 * Acts as a pickup: a Hero-tagged collider entering the trigger adds BulletNumber to
 * Global.BulletNum, and deactivating this object stops further pickups.
 */
using UnityEngine;

public class AddBullet : MonoBehaviour {

	public int BulletNumber = 10;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals ("Hero")) {			
			Global.BulletNum += BulletNumber;
			this.gameObject.SetActive(false);
		}
	}
}
