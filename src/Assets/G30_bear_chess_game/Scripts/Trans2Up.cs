/*
 * Eases two tagged cubes toward positions recorded at start once a collider named Hero touches
 * this object, but waits while movement keys are held. Start stores each cube's current position
 * as both its begin and target position. A collision from Hero sets the state flag. Update then
 * waits until no W, A, S or D key has been held for ten frames before it moves the cubes, and it
 * clears the flag after snapping them once both are within 0.1. Nothing here clears the flag when
 * contact ends, so only reaching the targets stops the motion.
 */
using UnityEngine;

public class Trans2Up : MonoBehaviour {
	private const bool ON = true;
    private const bool OFF = false;

	//状态，true（on）表示当前开关ON，false（off）表示开关OFF
	private bool state;

	//两个cube的初始位置和变化之后的位置
    private Vector3 beginPosHigh;
    private Vector3 targetPosHigh;
    private GameObject cubeHigh;

	//两个cube的初始位置和变化之后的位置
    private Vector3 beginPosLow;
    private Vector3 targetPosLow;
    private GameObject cubeLow;

	//offset表示为了把cube分离出来，应该移动的位移矢量，offset是向变化的，用的是初值+offset来表示变化之后的位置，为向上运动
    private Vector3 offset = new Vector3(0, 2, 0);

	//速度
	private float speed = 2.0f;

	/// <summary>
	/// The counter is reset to 10 on every frame a movement key is held, so the countdown starts
	/// again while keys stay down.
	/// </summary>
	private int count;		//计数器，当角色进入开关后设置为10，当角色还没离开开关时每帧让计数器减1，直到计数器归0之后，再向上运动，以延迟开关的开启动作
    // Use this for initialization
    void Start () {
		this.state = false;

        //取出两个cube的位置信息，然光后计算两个cube的初始位置和变化之后的位置
        //需要在Unity3d软件里修改目标cubeHigh和cubeLow的tag名称，使它们唯一，用用来识别
        cubeHigh = GameObject.FindWithTag("Trans2CubeHigh");
        if (cubeHigh == null)
        {
            Debug.Log(" Can't find Trans2CubeHigh");
        }
        beginPosHigh = cubeHigh.transform.position;
        targetPosHigh = beginPosHigh;

        //取出两个cube的位置信息，然光后计算两个cube的初始位置和变化之后的位置
        cubeLow = GameObject.FindWithTag("Trans2CubeLow");
        if (cubeLow == null)
        {
            Debug.Log(" Can't find Trans2CubeLow");
        }
        beginPosLow = cubeLow.transform.position;
        targetPosLow = beginPosLow;
    }
	
	// Update is called once per frame
	void Update () {
		//无任何东西撞上OFF开关，所以状态依旧，不动
        if (this.state == false)
        {
            return;
        }
        if (Input.GetKey(KeyCode.W) == true || Input.GetKey(KeyCode.S) == true || Input.GetKey(KeyCode.A) == true || Input.GetKey(KeyCode.D) == true)
        {
			//用户要动，heroMove在玩家开关作用下还会动，故而设置延迟时间为0.2秒左右
            count = 10;
        }
        if (count > 0)
        {
            count--;
            // Returning here skips movement for this frame. At 50 frames per second, ten frames is
            // about 0.2 seconds.
            return;
        }

		//toward TargetPos
        if (targetPosHigh != cubeHigh.transform.position)
        {
            // With speed 2 and a 0.02 s frame, each step covers 4% of the remaining gap.
            cubeHigh.transform.Translate((targetPosHigh - cubeHigh.transform.position) * speed * Time.deltaTime, Space.World);
        }
        if (targetPosLow != cubeLow.transform.position)
        {
            cubeLow.transform.Translate((targetPosLow - cubeLow.transform.position) * speed * Time.deltaTime, Space.World);
        }

		//计算低地面处的cube与目标位置之间还有多少位移矢量
        float LowDis = Vector3.Distance(targetPosLow, cubeLow.transform.position);
		//计算高度处的cube与目标位置之间还有多少位移矢量
        float HighDis = Vector3.Distance(targetPosHigh, cubeHigh.transform.position);
        // The looser 0.1 threshold ends the easing sooner. The snap below closes what is left, so
        // a 0.08 gap jumps straight to the target.
        if (HighDis < 0.1 && LowDis < 0.1)
        {
			//开关状态切换为OFF
            this.state = OFF;
			//运送剩下的残余位移矢量
            cubeHigh.transform.Translate(targetPosHigh - cubeHigh.transform.position, Space.World);
            cubeLow.transform.Translate(targetPosLow - cubeLow.transform.position, Space.World);
        }
    }
    //当有东西进入开关时，触发开关切换成ON，调用unity3d当前类提供的进入接口（不是真的进入，它只产生一个事件）
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Hero"))
        {
            Debug.Log("Success");
            this.state = ON;
        }
    }
}
