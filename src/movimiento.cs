using UnityEngine;

public class movimiento : MonoBehaviour {
	CharacterController cc;
	float velocity;
	// Use this for initialization
	void Start () {
		cc=GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0,Input.GetAxis("Horizontal")*2,0));
		// Movement uses the previous frame's velocity, and SimpleMove ignores y and adds gravity.
		cc.SimpleMove(transform.forward*(velocity));
		velocity+= Input.GetAxis("Vertical")*0.025f;
		// Forward speed is capped at 8 with no lower limit. Without input, speed loses 1% per
		// frame, so the decay depends on frame rate.
		velocity=Mathf.Min(velocity,8);
		if(Input.GetAxis("Vertical")==0){
			velocity*=0.99f;
		}
	}
}
