using UnityEngine;

/// <summary>
/// Empty MonoBehaviour.
/// </summary>
public class BaseUIController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
