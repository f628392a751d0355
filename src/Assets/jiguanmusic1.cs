/*
 * Plays this object's AudioSource each time a collider tagged Hero enters its trigger volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class jiguanmusic1 : MonoBehaviour
{
    AudioSource mu1;
    void Start()
    {
        mu1 = gameObject.GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero")
        {
            mu1.Play();
        }
    }
}
