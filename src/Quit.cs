using UnityEngine;
using AdPlugController;

public class Quit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// KeyCode.Escape is the Android back key; on release the host activity handles the exit.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			AdController.ExitGame();
		}
	}
}
