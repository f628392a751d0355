using UnityEngine;

public class Tes : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnCollisionStay(Collision collision)
    {
        if ((collision.gameObject.name.Equals("Hero")))
        {
            Debug.Log("Stay");
        }
    }
}
