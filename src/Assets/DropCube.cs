/*
 * Drops the cube tagged DropCub ten units down once the object named Hero stops touching this
 * object. Update then eases the cube toward that target frame by frame.
 */
using UnityEngine;

public class DropCube : MonoBehaviour
{
    const bool ON = true;
    const bool OFF = false;
    bool state;
    Vector3 beginPos, targetPos;
    private GameObject cube;
    private Vector3 offset = new Vector3(0, -10, 0);
    private float speed = 2.0f;

    // Start is called before the first frame update
    void Start()
    {
        state = OFF;
        cube = GameObject.FindWithTag("DropCub");
        if(cube == null)
            Debug.Log(" Can't find DropCub");
        beginPos = cube.transform.position;
        targetPos = beginPos;


    }

    // Update is called once per frame
    void Update()
    {
        // Each frame closes a speed*deltaTime share of the remaining gap, about 3% at 60 fps, so
        // the cube slows as it nears the target.
        if (targetPos != cube.transform.position)
            cube.transform.Translate((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name.Equals("Hero") && state == OFF)
        {
            targetPos = beginPos + offset;
        }
    }
}
