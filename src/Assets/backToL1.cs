/*
 * When an object tagged Hero enters this trigger, schedules that object's destruction three
 * seconds later and loads the scene named by TowardLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class backToL1 : MonoBehaviour
{
    public string TowardLevel= "01";
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero")
        {
            Destroy(other.gameObject, 3);
            if (TowardLevel != null)
            {
                SceneManager.LoadScene(TowardLevel);
            }
        }
    }
}
