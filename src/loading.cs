/*
 * Waits until the interstitial loads, which jumps delay to 100, or 8 seconds pass, then loads
 * GameManager.levelnum asynchronously once streamable; with no interstitial it loads at once.
 */
using UnityEngine;

public class loading : MonoBehaviour {
	public GameObject barraloading;
	bool levelcargado=false;
	float delay;
	bool admostrado;
	// Use this for initialization
	void Start () {
		// Restored so deltaTime, and with it delay, advances.
		Time.timeScale=1;
	}
	void Update () {
		delay+=Time.deltaTime;
		if(Admob.interstitial!=null){
			if(Admob.interstitial.IsLoaded() && delay<=99){
				delay=100;
			}
		}
		else{
			delay=0;
			if(!levelcargado){
				levelcargado=true;
				Application.LoadLevelAsync(GameManager.levelnum);
			}
		}
		if(delay>=8){
		

			if(Application.CanStreamedLevelBeLoaded(GameManager.levelnum) && !levelcargado ){

				Admob.banner.Hide();
				Application.LoadLevelAsync(GameManager.levelnum);
				levelcargado=true;
			}
			else{
					barraloading.transform.localScale=new Vector3(Application.GetStreamProgressForLevel(GameManager.levelnum),1,1);
				}
			}
		}
}
