/*
 * A Hero entering this trigger sets weizhi.flag0301 and loads scene 02, destroying the Hero after
 * three seconds.
 */
using UnityEngine;

public class return03011 : MonoBehaviour
{




	void OnTriggerEnter (Collider other)
	{								
		if (other.tag == "Hero") {	
			Destroy (other.gameObject, 3.0f);								
			weizhi.flag0301 = 1;
			Application.LoadLevel ("02");

		}
	}



} 
