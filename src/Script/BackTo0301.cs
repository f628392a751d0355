using UnityEngine;
using UnityEngine.SceneManagement;

public class BackTo0301 : MonoBehaviour
{
    public string TowardLevel = "0301";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Hero") {
            Destroy(other.gameObject, 3f);
            if (TowardLevel != null) {
                
                SceneManager.LoadScene(TowardLevel);
            }
        } 
    }
}
