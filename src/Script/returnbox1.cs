/*
 * At start, moves this object by (0, -1, 8) when weizhi.flag0301 is 1; unlike return02, it leaves
 * the flag set.
 */
using UnityEngine;



public class returnbox1 : MonoBehaviour
{
	Transform tr1;
	Vector3 huisu1 = new Vector3 (0f, -1f, 8f);
	// Use this for initialization    
	void Start ()
	{
		tr1 = this.gameObject.GetComponent<Transform> ();                    
		if (weizhi.flag0301 == 1)
		{
			tr1.position = tr1.position + huisu1;
		}   
	}
}
