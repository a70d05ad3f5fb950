/*
 * Keeps mode and level in statics; Start sets the countdown to 4, each Update subtracts the
 * frame's time.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public enum gameMode {career, timetrial, singlerace}
	public static gameMode Mode;
	public static int levelnum;
	public static float count; // cuenta atras de la carrera
	public static GameManager gamemanager;
	public Transform sun;
	void Start () {
		gamemanager=this;
		count=4;
	}
	void Update () {
		count-=Time.deltaTime;
	}
}
