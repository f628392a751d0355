/*
 * On start, moves this object by a fixed offset if weizhi.flag0302 is 1, then resets the flag so
 * later starts skip the shift.
 */
using UnityEngine;



public class return0301 : MonoBehaviour
{
	Transform tr1;
	Vector3 huisu1 = new Vector3 (-12f, 15f, -3f);
	// Use this for initialization    
	void Start ()
	{
		tr1 = this.gameObject.GetComponent<Transform> ();                    
		if (weizhi.flag0302 == 1)
		{
			tr1.position = tr1.position + huisu1;
			weizhi.flag0302 = 0;
		}   
	}
}
