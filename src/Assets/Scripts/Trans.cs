using UnityEngine;

public class Trans : MonoBehaviour {
    private Vector3 beginPos; //箱子的底部的位置
    private Vector3 offset; //偏移量
    private Vector3 target; //到达的目标位置
    public Transform MoveCube; //箱子设置为公共变量
    // Use this for initialization
    void Start()
    {
        beginPos = MoveCube.position; //箱子的位置
        offset = new Vector3(0, 0, -5f);//下一个目标离开箱子底部5个偏移量
        target = beginPos;//一开始的追踪目标是箱子
    }

    // Update is called once per frame
    void Update()
    {
        if (target != MoveCube.position)
        {
            // Moves MoveCube toward target by at most 2 units per second. Unity's Vector3
            // comparison is approximate, so the last clamped step ends the motion.
            MoveCube.Translate(Vector3.ClampMagnitude(target - MoveCube.position, Time.deltaTime * 2f), Space.World);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("Hero"))
        {
            // The target is always computed from beginPos, so repeated hits still give 5 units
            // toward -z.
            target = beginPos + offset;
        }
    }
}
