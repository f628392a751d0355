/*
 * On start, moves this object by a fixed offset when weizhi.flag0303 is 1, leaving that flag
 * unchanged.
 */
using UnityEngine;



public class return0302 : MonoBehaviour
{
	Transform tr1;
	Vector3 huisu1 = new Vector3 (-3f, 16f, 0f);
	// Use this for initialization    
	void Start ()
	{
		tr1 = this.gameObject.GetComponent<Transform> ();                    
		if (weizhi.flag0303 == 1)
		{
			tr1.position = tr1.position + huisu1;
		}   
	}
}
