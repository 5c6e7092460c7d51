using UnityEngine;

/// <summary>
/// Empty behaviour, used only as a component.
/// </summary>
public class PlayersJavelin : MonoBehaviour {

	// Use this for initialization
	void Start () {

     
	}
	
	// Update is called once per frame
	void Update () {


    }
}
