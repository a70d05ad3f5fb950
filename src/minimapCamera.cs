/*
 * Moves target to the car's x and z as a flat point and, if rotacion, turns it against the car's
 * heading; this camera follows at a tenth of target's position with its roll.
 */
using UnityEngine;

public class minimapCamera : MonoBehaviour {
	public Transform target;
	public Transform playercar;
	public bool rotacion=true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(playercar!=null){
		target.localPosition=new Vector3(playercar.position.x,playercar.position.z,-0.5f);
			if(rotacion)
		target.rotation=Quaternion.Euler(0,0,-playercar.rotation.eulerAngles.y);
	}
		transform.localPosition=new Vector3(target.localPosition.x*0.1f,target.localPosition.y*0.1f,0);
		transform.rotation=Quaternion.Euler(0,0,target.rotation.eulerAngles.z);
	}
}
