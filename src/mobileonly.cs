using UnityEngine;

public class mobileonly : MonoBehaviour {
	public bool mobile=true;
	// Use this for initialization
	void Start () {
	// With mobile true, the object is shown only on Android, iOS and WP8. With mobile false, it is
	// shown everywhere else.
	if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer || Application.platform==RuntimePlatform.WP8Player){
			if(!mobile){
				gameObject.SetActive(false);
			}
		}
		else{
			if(mobile){
				gameObject.SetActive(false);
			}

		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
