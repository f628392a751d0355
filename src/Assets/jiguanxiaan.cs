/*
 * Acts as a pressure plate: while a Hero-tagged collider stays in its trigger, the object sits 0.2
 * units lower, and it returns to its start position when that collider leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class jiguanxiaan : MonoBehaviour
{
    Transform tr1;
    Vector3 yuan,po1;
    Vector3 xiayi=new Vector3(0,-0.2f,0);
    void Start()
    {
        tr1 = gameObject.GetComponent<Transform>();
        po1 = tr1.position;
        yuan = tr1.position+xiayi;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Hero")
        {
        // Assigns a fixed position, so repeated stay calls don't keep sinking it.
        tr1.position=yuan;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Hero")
        {
            tr1.position=po1;
        }
    }
    
}
