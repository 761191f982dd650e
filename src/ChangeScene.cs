/*
 * Start unloads the Game scene and unused assets; Play loads Game again.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Application.UnloadLevel("Game");
		Resources.UnloadUnusedAssets();
	}
		
	public void Play(){
		Application.LoadLevel("Game");
	}
}
