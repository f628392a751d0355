/*
 * Raises two objects, tagged Trans2CubeHigh and Trans2CubeLow, by 4 units each once a collider
 * named Hero touches this object. Start records each cube's target as its start position plus the
 * shared offset, the collision callbacks toggle one flag, and Update eases both cubes toward their
 * targets until both arrive or the contact ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Trans2Up2 : MonoBehaviour
{
    private const bool ON = true;
    private const bool OFF = false;
    private bool state;
    private Vector3 beginPosHigh;
    private Vector3 targetPosHigh;
    /// <summary>
    /// Shared by both cubes, so both targets lie 4 units straight above where each cube began.
    /// </summary>
    private Vector3 offset = new Vector3(0, 4, 0);
    private GameObject cubeHigh;
    private float speed = 3f;

    private Vector3 beginPosLow;
    private Vector3 targetPosLow;
    private GameObject cubeLow;

    // Start is called before the first frame update
    void Start()
    {
        state = OFF;
        // High
        cubeHigh = GameObject.FindWithTag("Trans2CubeHigh");
        if (cubeHigh == null) {
            Debug.Log(" Can't find Trans2CubeHigh");
        }
        beginPosHigh = cubeHigh.transform.position;
        targetPosHigh = beginPosHigh + offset;

        // low
        cubeLow = GameObject.FindWithTag("Trans2CubeLow");
        if (cubeLow == null) {
            Debug.Log(" Can't find Trans2CubeLow");
        }
        beginPosLow = cubeLow.transform.position;
        targetPosLow = beginPosLow + offset;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == OFF) {
            return;
        }
        // Each cube closes speed * deltaTime of its own remaining gap per frame.
        if (targetPosHigh != cubeHigh.transform.position) {
            cubeHigh.transform.Translate((targetPosHigh - cubeHigh.transform.position) * speed * Time.deltaTime, Space.World);
        }
        if (targetPosLow != cubeLow.transform.position) {
            cubeLow.transform.Translate((targetPosLow - cubeLow.transform.position) * speed * Time.deltaTime, Space.World);
        }
        var tolow = Vector3.Distance(targetPosLow, cubeLow.transform.position);
        var tohigh = Vector3.Distance(targetPosHigh, cubeHigh.transform.position);
        // Stop only when both cubes are within 0.001 units, then snap each exactly onto its
        // target.
        if (tohigh < 0.001 && tolow < 0.001) {
            cubeHigh.transform.Translate(targetPosHigh - cubeHigh.transform.position, Space.World);
            cubeLow.transform.Translate(targetPosLow - cubeLow.transform.position, Space.World);
            state = OFF;
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name.Equals("Hero")) {
            state = ON;
        }
    }

    private void OnCollisionExit(Collision collision) {
        // Any departing collider ends the move, and both cubes jump straight to their targets
        // instead of stopping mid-way.
        if (state == ON) {
            state = OFF;
            cubeHigh.transform.Translate(targetPosHigh - cubeHigh.transform.position, Space.World);
            cubeLow.transform.Translate(targetPosLow - cubeLow.transform.position, Space.World);
        }
    }
}
