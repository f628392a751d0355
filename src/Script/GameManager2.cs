/*
 * Loads the scene named by sceneName, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager2 : MonoBehaviour {



	public void OnStartGame(string sceneName){
		
		Application.LoadLevel(sceneName);
		
	}
}
