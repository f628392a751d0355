/*
 * Moves two tagged cubes back to positions recorded at start while a collider named Hero is
 * touching this object. Start finds the cubes by tag and stores their current positions as
 * targets. A collision from Hero sets the shared state flag. Update then eases both cubes toward
 * their targets each frame and snaps them once both are within 0.001. Leaving contact clears the
 * flag and snaps them at once.
 */
using UnityEngine;

public class Trans1Down : MonoBehaviour {
	private const bool ON = true;

	private const bool OFF = false;

	//状态，true（on）表示当前开关ON，false（off）表示开关OFF
	private bool state;

	//两个cube的初始位置和变化之后的位置
	private Vector3 beginPosHigh;
	private Vector3 targetPosHigh;

	// 两个cube的gameObject类
	private GameObject cubeHigh;

	// 两个cube的初始位置和变化之后的位置
	private Vector3 beginPosLow;
	private Vector3 targetPosLow;
	private GameObject cubeLow;

	//offset表示为了把cube分离出来，应该移动的位移矢量，offset是向下的，用的是初值+offset来表示变化之后的位置，为向下运动
	private Vector3 offset = new Vector3 (0.0f, -3.0f, 0.0f);

	//速度
	private float speed = 3.0f;

	// Use this for initialization
	void Start () {
		this.state = OFF;

		//取出两个cube的位置信息。
		//需要在Unity3d软件里修改目标cubeHigh和cubeLow的tag名称，使它们唯一，用用来识别
		cubeHigh = GameObject.FindWithTag("Trans1CubeHigh");
		if(cubeHigh == null)
		{
			Debug.Log(" Can't find Trans1CubeHigh");
		}
		// 写程序方便调用和计算的内置初始位置
		targetPosHigh = cubeHigh.transform.position;
		// Each begin position lies 3 units below its target, so a target of (0,5,0) gives (0,2,0).
		beginPosHigh = targetPosHigh + offset;
		
		//取出两个cube的位置信息
		cubeLow = GameObject.FindWithTag("Trans1CubeLow");
		if(cubeLow == null)
		{
			Debug.Log(" Can't find Trans1CubeLow");
		}
		targetPosLow = cubeLow.transform.position;
		beginPosLow = targetPosLow  + offset;
	}

	// Update is called once per frame
	void Update () {
		//无任何东西撞上OFF开关，所以状态依旧，不动
		if(this.state == OFF)
		{
			return;
		}// 至此，说明有进入开关的状态

		// 高度的cube悬空部分的cube，控制它至目标位置
		if(targetPosHigh != cubeHigh.transform.position)
		{
			// Each step is a fixed fraction of the remaining gap, so motion slows near the target:
			// with speed 3 and a 0.02 s frame, the cube covers 6% of the gap, or 0.18 of a 3-unit
			// gap.
			cubeHigh.transform.Translate((targetPosHigh-cubeHigh.transform.position)*speed*Time.deltaTime,Space.World);
		}
		// 低地面部分的 cube，控制它至目标位置
		if(targetPosLow != cubeLow.transform.position)
		{
			cubeLow.transform.Translate((targetPosLow-cubeLow.transform.position)*speed*Time.deltaTime,Space.World);
		}

		//计算低地面处的cube与目标位置之间还有多少位移矢量
		float LowDis = Vector3.Distance(targetPosLow, cubeLow.transform.position);
		//计算高度处的cube与目标位置之间还有多少位移矢量

		float HighDis = Vector3.Distance(targetPosHigh, cubeHigh.transform.position);
		// Both cubes must be close before the flag clears. The proportional step never closes the
		// gap exactly, so the final snap below is needed.
		if( HighDis < 0.001 && LowDis<0.001)
		{
			//开关状态切换为OFF
			this.state = OFF;
			//运送剩下的残余位移矢量
			cubeHigh.transform.Translate(targetPosHigh-cubeHigh.transform.position,Space.World);
			cubeLow.transform.Translate(targetPosLow-cubeLow.transform.position,Space.World);
		}
	}

	//当有东西进入开关时，触发开关切换成ON，调用unity3d当前类提供的进入接口（不是真的进入，它只产生一个事件）
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.name.Equals("Hero"))
		{
			this.state = ON;
		}
    }

    //当有东西离开开关时，触发开关切换成OFF，调用unity3d当前类提供的退出接口（不是真的退出，它只产生一个事件）
    void OnCollisionExit(Collision collision)
    {
        // Any object that leaves contact clears the flag, not only Hero.
        if (this.state == ON)
        {
            this.state = OFF;
            cubeHigh.transform.Translate(targetPosHigh - cubeHigh.transform.position, Space.World);
            cubeLow.transform.Translate(targetPosLow - cubeLow.transform.position, Space.World);

        }
    }

}
