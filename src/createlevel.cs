using UnityEngine;

public class createlevel : MonoBehaviour {
	public Texture2D levelImagen;

	[Range(0, 2)]
	public float IntensidadDeCurvas=1;
	[TextArea(20, 20)]
	public string piezasDelNivel;
	public GameObject[] piezas;
	public int laps=1;
	public float Tamano=1;
	[HideInInspector] public int  TamanoReal=120;

	public Transform punto;
	public static Transform Spunto;
	public static Texture2D levelImagenS;

	public static float[] tablar;
	public bool sombras=true;
	public Color shadowColor;
	public Color shadowColorTransparencia;

	public static createlevel instance;
	public string worldname=string.Empty;
	public static int lapsS=1;
	public static string realWorldName=string.Empty;
	/// <summary>
	/// The order matters. realWorldName must be set before getlevelpoints and createpiezas, because
	/// both load resources named after it. levelImagenS and tablar must be filled here, before the
	/// pieces' own Start runs and bends them.
	/// </summary>
	void Start () {
		if (worldname==string.Empty) {
			realWorldName=Application.loadedLevelName;		
		}
		else {
			realWorldName=worldname;		
		}
		instance=this;
		Spunto=punto;
		getlevelpoints();
		lapsS=laps;
		levelImagenS=levelImagen;
		readImage();
		createpiezas();
	}
	public void createpiezas(){

		if (piezasDelNivel == string.Empty) {
			TextAsset piezaText = (TextAsset)Resources.Load(realWorldName + "_Piezas");
			var piezasDelNivelS = piezaText.text.Split ('\n');
				for (var i=0; i<piezasDelNivelS.Length; i++) {
					if (int.Parse(piezasDelNivelS [i])>0) {
						GameObject _tempobj;
						_tempobj=Instantiate(piezas[int.Parse(piezasDelNivelS [i])-1]) as GameObject;
						_tempobj.transform.parent=transform;
						_tempobj.transform.localPosition=new Vector3(i*(Tamano*TamanoReal),0,0);
					}
				}

		}
		
		else {
			var piezasDelNivelS = piezasDelNivel.Split ('\n');
			for (var i=0; i<piezasDelNivelS.Length; i++) {
				if (int.Parse(piezasDelNivelS [i])>0) {
					GameObject _tempobj;
					_tempobj=Instantiate(piezas[int.Parse(piezasDelNivelS [i])-1]) as GameObject;
					_tempobj.transform.parent=transform;
					_tempobj.transform.localPosition=new Vector3(i*(Tamano*TamanoReal),0,0);
				}
			}
		}
	}
	/// <summary>
	/// With no "_Puntos" resource, this builds a straight line along x with a point every 50 units,
	/// from 0 to 14950. That is 300 points plus the empty piece after the last newline.
	/// </summary>
	public static void getlevelpoints() {
		if(PlayerCar.puntos!=null){ // solo lo hacemos si los puntos no los hemos cogido antes
		return;
		}
		string[] lineas;
		if(Resources.Load(realWorldName+ "_Puntos")!=null){
			TextAsset puntosText= (TextAsset) Resources.Load(realWorldName + "_Puntos");
			lineas= puntosText.text.Split('\n');
		}
		else{
			string vacio=string.Empty;
			for(int p=0; p<15000;p+=50){
				vacio+=p+",0,0\n";
			}
			lineas = vacio.Split('\n');
		}
				PlayerCar.puntos= new Vector3[lineas.Length];
				Debug.Log (lineas.Length);
				// This starts at 1, so the first line is skipped and puntos[0] stays at zero.
				// Lines with fewer than three fields also stay at zero.
				for(int i=1; i<lineas.Length;i++){
					string[] vector;
					vector=lineas[i].Split(',');
					if(vector.Length>2){ // para evitar excepciones si lee una linea vacia
					PlayerCar.puntos[i]=new Vector3(float.Parse(vector[0].Replace(",",string.Empty)),float.Parse( vector[1].Replace(",",string.Empty)),float.Parse( vector[2].Replace(",",string.Empty)));
					}
				}

}
	/// <summary>
	/// tablar is a running sum of (red - 0.5) * IntensidadDeCurvas, and the sum carries on from one
	/// row to the next. For example, red 0.75 with intensity 1 adds 0.25. Rows are 2048 apart, as
	/// distort reads them.
	/// </summary>
	void readImage(){ // lee a tablar los datos del terreno para poder decir donde esta el jugador con respecto a la pista
		float ant=0;
		tablar=new float[2048*128];
		tablar[0]=(levelImagen.GetPixel(0,0).r-0.5f)*IntensidadDeCurvas;
		for(int fil=0; fil<128; fil++){
			for(int i=0; i<2048; i++){
			
				tablar[i+2048*fil]=((levelImagen.GetPixel(i,fil).r-0.5f)*IntensidadDeCurvas)+ant;
				ant=tablar[i+2048*fil];
			}
		}
	} 
	void readImage2(){ // lee a tablar los datos del terreno para poder decir donde esta el jugador con respecto a la pista
		tablar=new float[levelImagen.width*levelImagen.height*laps];

		tablar[0]=levelImagen.GetPixel(0,0).r-0.5f*IntensidadDeCurvas;
		for(int fil=0; fil<levelImagenS.height*laps; fil++){
			for(int i=1; i<(levelImagen.width-1); i++){
				tablar[i+(levelImagen.width-1)*fil]=((levelImagen.GetPixel(i,fil).r-0.5f)*IntensidadDeCurvas)+ tablar[i+(levelImagen.width-1)*fil-1];
			}
		}
	} 
	void Update () {
		
	}
}
