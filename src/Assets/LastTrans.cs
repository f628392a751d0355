/*
 * Toggles the cube tagged LastMoveCube between its start position and one unit along +Z each time
 * the object named Hero collides with this object. Update eases the cube toward the current
 * target.
 */
using UnityEngine;

public class LastTrans : MonoBehaviour
{
    const bool ON = true;
    const bool OFF = false;
    bool state;
    Vector3 beginPos, targetPos;
    private GameObject cube;
    private Vector3 offset = new Vector3(0, 0, 1);
    private float speed = 2.0f;
    void Start()
    {
        state = OFF;
        cube = GameObject.FindWithTag("LastMoveCube");
        if(cube == null)
            Debug.Log(" Can't find LastMoveFloors");
        beginPos = cube.transform.position;
        targetPos = beginPos;


    }

    // Update is called once per frame
    void Update()
    {
        // Each frame covers a speed*deltaTime share of the remaining gap, so the cube slows as it
        // arrives.
        if (targetPos != cube.transform.position)
            cube.transform.Translate((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Hero"))
        {
            if (state == OFF)
                targetPos = beginPos + offset;
            else
                targetPos = beginPos;
            state = !state;
        }
    }
}
