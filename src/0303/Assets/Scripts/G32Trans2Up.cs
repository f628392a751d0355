/*
 * When an object named "Hero" collides with this object, the object tagged "0302Box2" glides three
 * units upward. Collision callbacks set the shared state flag, and Update moves the box only while
 * that flag is on.
 */
using UnityEngine;

public class G32Trans2Up : MonoBehaviour
{
    private const bool ON = true;
    private const bool OFF = false;
    private bool state;

    private Vector3 offset = new Vector3(0, 3, 0);
    private float speed = 3.0f;
    private Vector3 beginPos;
    private Vector3 targetPos;
    private GameObject cube;

    private void Start()
    {
        state = OFF;
        cube = GameObject.FindWithTag("0302Box2");
        if (cube == null)
        {
            Debug.Log(" Can't find 0302Box2");
        }
        beginPos = cube.transform.position;
        // The target is fixed once here, so repeated collisions never push the box higher than
        // three units above its start.
        targetPos = beginPos + offset;
    }

    private void Update()
    {
        if (state == ON)
        {
            if (targetPos != cube.transform.position)
            {
                // Each step is proportional to the remaining gap, so the box slows as it nears the
                // target: at 60 fps each frame covers about 5% of the gap.
                cube.transform.Translate((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
            }
            float distance = Vector3.Distance(targetPos, cube.transform.position);
            // Proportional steps never quite reach the target, so a near enough distance snaps the
            // box into place and stops movement.
            if (distance < 0.001)
            {
                cube.transform.Translate(targetPos - cube.transform.position, Space.World);
                state = OFF;
            }
        }
        else
        {
            return;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Equals("Hero"))
        {
            state = ON;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (state == ON)
        {
            state = OFF;
            // Leaving the collision mid-move puts the box straight onto its target.
            cube.transform.Translate(targetPos - cube.transform.position, Space.World);
        }
    }


}
