using UnityEngine;

public class moneda : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Any trigger contact removes the coin, whatever the collider is.
	/// </summary>
	void OnTriggerEnter(){
		Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
