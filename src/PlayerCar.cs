using UnityEngine;

public class PlayerCar : MonoBehaviour {
	public static Vector3[] puntos; // los puntos de la pista, los lee createlevel
	// vuelve a poner el coche en la pista, en el punto mas cercano
	public void resetCar(){
		Vector3 cerca=puntos[0];
		for(int i=1; i<puntos.Length; i++){
			if((puntos[i]-transform.position).magnitude<(cerca-transform.position).magnitude){
				cerca=puntos[i];
			}
		}
		transform.position=cerca;
	}
}
