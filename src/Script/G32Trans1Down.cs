/*
 * Moves the object tagged G32Trans1Cube toward a target position recorded in Start, but only while
 * a flag switched on by a collision with an object named Hero stays on; Update does the movement
 * frame by frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class G32Trans1Down : MonoBehaviour
{
    private const bool ON = true;
    private const bool OFF = false;
    private bool state;
    private Vector3 beginPos;
    private Vector3 targetPos;
    private Vector3 offset = new Vector3(0, -5, 0);
    private GameObject cube;
    private float speed = 3f;

    // Start is called before the first frame update
    void Start()
    {
        state = OFF;
        cube = GameObject.FindWithTag("G32Trans1Cube");
        if (cube == null) {
            Debug.Log(" Can't find G32Trans1Cube");
        }
        targetPos = cube.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == OFF) {
            return;
        }
        // Each frame closes speed * deltaTime of the remaining gap, about 5% at 60 fps (3/60), so
        // the cube slows as it nears the target.
        if (targetPos != cube.transform.position) {
            cube.transform.Translate((targetPos - cube.transform.position) * speed * Time.deltaTime, Space.World);
        }
        var to = Vector3.Distance(targetPos, cube.transform.position);
        // Once within 0.001 units, snap exactly onto the target and stop.
        if (to < 0.001) {
            cube.transform.Translate(targetPos - cube.transform.position, Space.World);
            state = OFF;
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name.Equals("Hero")) {
            state = ON;
        }
    }

    /// <summary>
    /// Any object leaving, not only Hero, ends the move by snapping the cube onto the target.
    /// </summary>
    private void OnCollisionExit(Collision collision) {
        if (state == ON) {
            state = OFF;
            cube.transform.Translate(targetPos - cube.transform.position, Space.World);
        }
    }
}
