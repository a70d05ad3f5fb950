/*
 * Menu button handlers. Start picks the more-games URL for the running platform and, when the
 * static showmenu is off, opens straight on level select, so the choice survives scene reloads.
 * Buttons set GameManager's mode and load a level by name, through the loading scene, or by
 * number, which Update loads once it can be streamed while scaling a loading bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class funcionesUI : MonoBehaviour {

	public static string moregamesUrl;
	bool levelloading;
	public GameObject LevelSelectM;
	public GameObject MainMenuM;
	int leveltoload;
	bool loadlevel;
	public string moregamesIOS=string.Empty;
	public string moregamesAndroid=string.Empty;
	public string moregamesWEB=string.Empty;
	public static bool showmenu=true;
	GameObject loadingbar;
	// Use this for initialization
	void Start () {
		// A platform URL is used only when non-empty, else the web one; if all are empty
		// moregamesUrl keeps its earlier static value.
		if(Application.platform==RuntimePlatform.Android && moregamesAndroid!=string.Empty ){
			moregamesUrl=moregamesAndroid;
		}
		else if(Application.platform==RuntimePlatform.IPhonePlayer && moregamesIOS!=string.Empty ){
			moregamesUrl=moregamesIOS;
		}
		else if(moregamesWEB!=string.Empty ){
			moregamesUrl=moregamesWEB;
		}
		if(!showmenu){
			LevelSelectM.SetActive(true);
			MainMenuM.SetActive(false);
		}
	}
	public void  setshowmenu (bool on){
			showmenu=on;
	}
	public void LevelLoadName(string name){
		Application.LoadLevel(name);
	}
	/// <summary>
	/// Only flags the request; Update does the loading.
	/// </summary>
	public void LevelLoadNumber(int numero){
		leveltoload=numero;
		loadlevel=true;
	}
	public void LevelLoadNumberLoading(int numero){
		leveltoload=numero;
		GameManager.levelnum=numero;
		Application.LoadLevel("loading");
	
	}
	public void Career(){
		GoogleAnalyticsV3.instance.LogEvent("More Games Click",moregamesUrl,Application.loadedLevelName,0);
		GameManager.Mode=GameManager.gameMode.career;
	}
	public void TimeTrial(){
		GameManager.Mode=GameManager.gameMode.timetrial;
	}
	public void singleRace(){
		GameManager.Mode=GameManager.gameMode.singlerace;
	}
	public void moreGames(string url){
		Application.OpenURL(moregamesUrl);
	}
	// Update is called once per frame
	void Update () {
		if(loadlevel){
			if(Application.CanStreamedLevelBeLoaded(leveltoload)){
				Application.LoadLevel(leveltoload);
				loadlevel=false;
			}
			else{
				if(!levelloading){
					loadingbar=GameObject.Find("loadingbar");
					if(loadingbar!=null ){
						Color col=loadingbar.transform.parent.GetComponent<Image>().color;
						col.a=1;
						loadingbar.transform.parent.GetComponent<Image>().color=col;
					}
				}
				// Bar width follows stream progress from 0 to 1, so 0.4 fills 40%; its parent
				// image is made opaque first.
				if(loadingbar!=null ){
					loadingbar.transform.localScale=new Vector3(Application.GetStreamProgressForLevel(leveltoload),1,1);
				}
			}
		}
	}
}
