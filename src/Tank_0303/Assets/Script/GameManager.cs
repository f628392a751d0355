/*
 * Loads the scene named by sceneName, replacing the current scene.
 */
using UnityEngine;


public class GameManager : MonoBehaviour {


	public void OnStartGame(string sceneName){

		Application.LoadLevel(sceneName);
		
	}
}
