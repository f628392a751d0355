using UnityEngine;

public class Bonus : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Hero"))
        {
            Global.Bonus1 = true;
            if(Global.Bonus1 && Global.Bonus2)
            {
                Global.BossLife = 100;
            }
            gameObject.SetActive(false);

        }
    }
}
