/*
 * A Hero entering this trigger sets weizhi.flag0302 and loads scene 0301, destroying the Hero
 * after three seconds.
 */
using UnityEngine;

public class return03021 : MonoBehaviour
{



	
	void OnTriggerEnter (Collider other)
	{								
		if (other.tag == "Hero") {	
			Destroy (other.gameObject, 3.0f);								
			weizhi.flag0302 = 1;
			Application.LoadLevel ("0301");

		}
	}
	
	
	
} 
