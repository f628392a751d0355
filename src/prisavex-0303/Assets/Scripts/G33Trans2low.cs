using UnityEngine;

public class G33Trans2low : MonoBehaviour
{
    // Start is called before the first frame update
    GameObject pivot;
    void Start()
    {
        pivot = GameObject.FindWithTag("0303floor2pivotlow");
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(pivot.transform.position, new Vector3(0, 1, 0), 30.0f * Time.deltaTime);
    }
}
