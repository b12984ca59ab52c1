using UnityEngine;

/// <summary>
/// No behaviour; used as a component marker only.
/// </summary>
public class CarComponents : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
