/*
 * At start, moves this object by (-23, 1, 22) when weizhi.flag0301 is 1, then clears that flag;
 * weizhi's static flags keep their values across scene loads.
 */
using UnityEngine;



public class return02 : MonoBehaviour
{
	Transform tr1;
	Vector3 huisu1 = new Vector3 (-23f, 1f, 22f);
	// Use this for initialization    
	void Start ()
	{
		tr1 = this.gameObject.GetComponent<Transform> ();                    
		if (weizhi.flag0301 == 1)
		{
			tr1.position = tr1.position + huisu1;
			// returnbox1 also reads this flag in its Start, so its shift depends on running first.
			weizhi.flag0301 = 0;
		}   
	}
}

public class weizhi
{
	public static int flag0302;
	public static int flag0301;
	
	public static int flag0303 = 0;
}
