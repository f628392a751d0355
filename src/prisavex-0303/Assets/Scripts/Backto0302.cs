using UnityEngine;
using UnityEngine.SceneManagement;

public class Backto0302 : MonoBehaviour
{
    // Start is called before the first frame update

    public string TowardLevel = "0302";
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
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
