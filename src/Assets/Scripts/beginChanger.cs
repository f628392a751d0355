/*
 * Loads scene "01" when Click is called, typically from UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class beginChanger : MonoBehaviour {
    //打开场景
    public void Click()
    {
        SceneManager.LoadScene("01");
    }
}
