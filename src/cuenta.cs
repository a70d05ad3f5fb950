/*
 * Swaps this object's Image sprite to match the range GameManager.count is in; values exactly on a
 * whole number match no branch and leave the current sprite showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class cuenta : MonoBehaviour {
	

	Image img;
	public Sprite n_3;
	public Sprite n_2;
	public Sprite n_1;
	public Sprite go;
	// Use this for initialization
	void Start () {
		img=GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if(img==null){
			img=GetComponent<Image>();
		}
		if(GameManager.count<3 && GameManager.count>2 ){
			img.sprite=n_2;
		}
		else if(GameManager.count<2 && GameManager.count>1 ){
			img.sprite=n_1;
		}
		else if(GameManager.count<1 && GameManager.count>0 ){
			img.sprite=go;
		}
		else if(GameManager.count<0 && GameManager.count>-1 ){
			// Between -1 and 0 the image is made fully transparent and n_3 is put back.
			img.color=new Color32(255,255,255,0);
			img.sprite=n_3;
		}
	}
}
