using UnityEngine;

/// <summary>
/// This class has empty Start and Update methods.
/// </summary>
public class MapLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
