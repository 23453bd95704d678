using UnityEngine;

/// <summary>
/// Empty behaviour; neither Start nor Update does anything.
/// </summary>
public class PlayGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
