using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class distort : MonoBehaviour {
	Texture2D level;
	float cantidadx=0.4f; //cantidad de modificacion de las curvas de la imagen en los ejes xy
	float cantidady=0.3f;
	float anchocurvas=0.1f; // que ancho tiene lo que le afecta la curva
	public float cantidadz=0.25f; // cantidad en el eje z

	float intensidadecurvas=1;
	public float worldSize=1;
	public Transform testpoint;
	public int findvert=1;
	// curvea los niveles
	void Start () {
		// The scale is set before the parent check, so every copy is scaled, not only the ones
		// that get bent.
		transform.localScale=new Vector3(worldSize,worldSize,worldSize);

		// Only pieces whose parent is named "World" are bent. They need createlevel.instance,
		// levelImagenS and tablar to be ready.
		if(transform.parent.name!="World"){ // si no es la version de la que extraere los puntos no se hace
			return;
		}
		intensidadecurvas= createlevel.instance.IntensidadDeCurvas;
		level=createlevel.levelImagenS;
		childdistort(transform); // es la primera pieza
		for (int i=0; i<transform.childCount; i++) { // pieza 2 y 3
			if(transform.GetChild(i).GetComponent<MeshFilter>()!=null){
			childdistort(transform.GetChild(i));
			}

		}

	}
	void childdistort(Transform child){
			Mesh mesh;
			mesh = child.GetComponent<MeshFilter>().mesh;
			Vector3[] vertices;
			vertices = mesh.vertices;

			for (int i=0; i<vertices.Length; i++) {
				// y and z are both read from the world position of the vertex before it is changed.
				Vector3 transformado=child.transform.TransformPoint(vertices[i]);
				vertices[i].y=-transformado.z; // para saber la rotacion de los vertices transformados
				vertices[i].z=transformado.y;
				// There are 8.56 texture pixels per world unit: x = 100 gives pixel 856. lugar is
				// already a whole number, so giro is just tablar at |lugar|.
				float lugar=Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x*8.56f)%(2048*(level.height*createlevel.lapsS)); // saber la posicion del modelo frente a la textura para hacer una curva precisa i es la posicion en x del modelo
			float nipos=Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x*8.56f);
			float giro=(Mathf.Lerp(createlevel.tablar[Mathf.Abs(Mathf.FloorToInt(lugar))],createlevel.tablar[Mathf.Abs(Mathf.CeilToInt(lugar))],(lugar)-Mathf.Floor(lugar))); 
			
			
			
			
		
			// Row = nipos/2048. The red value is centred, then scaled by 10 and the intensity: red
			// 0.6 with intensity 1 gives (0.6 - 0.5) * 10 = 1.
			float x=((Mathf.Lerp(level.GetPixel( Mathf.FloorToInt(nipos),Mathf.FloorToInt(nipos/2048)).r,level.GetPixel(Mathf.CeilToInt(nipos) ,Mathf.FloorToInt(nipos/2048)).r,(nipos)-Mathf.Ceil(nipos)))-0.5f)*10*intensidadecurvas;
			float z=((Mathf.Lerp(level.GetPixel( Mathf.FloorToInt(nipos),Mathf.FloorToInt(nipos/2048)).g,level.GetPixel(Mathf.CeilToInt(nipos) ,Mathf.FloorToInt(nipos/2048)).g,(nipos)-Mathf.Ceil(nipos)))-0.5f)*10;

				vertices[i]-=Vector3.up*(1+vertices[i].y*anchocurvas*Mathf.Abs(x-0.5f)); // modificamos posicion eje forward del modelo para dejarlo recto
			vertices[i]+=Vector3.left*vertices[i].y*x*cantidadx*intensidadecurvas; //colocamos en el mundo la curva
			vertices[i]+=Vector3.up*giro*cantidady;
			vertices[i]+=Vector3.left*giro*0.035f;
			vertices[i]+=Vector3.forward*z*cantidadz;
			}
			mesh.vertices=vertices;
			mesh.RecalculateBounds();
		// The collider is added only after the vertices are written, so it is built from the bent
		// mesh.
		child.gameObject.AddComponent(typeof(MeshCollider ));
		child.GetComponent<MeshRenderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
		// Height and depth are now carried by the vertices, so the piece's own y and z offsets are
		// cleared.
		child.transform.localPosition=new Vector3(child.transform.localPosition.x,0,0);

		if(createlevel.instance.sombras){
			StartCoroutine(Childvcolorize(child));
		}

	}
	IEnumerator Childvcolorize(Transform  child){
		// The one-second wait lets the other pieces get their colliders before any rays are cast.
		// After that, every vertex is done in a single frame.
		yield return new WaitForSeconds(1);
		Mesh mesh=child.GetComponent<MeshFilter>().mesh;
		Vector3 sundir=GameManager.gamemanager.sun.forward;
		Vector3[] vertices=mesh.vertices;
		Color[] vcolors=new Color[vertices.Length];
		int i=-1;
		
		while(i<vertices.Length-1){
			i+=1;
			Vector3 vworldpos=child.TransformPoint(vertices[i]);
			RaycastHit[] hits;
			RaycastHit[] hits2;
			// Both rays start 100 units back and are 99 long, so they stop 1 unit short of the
			// vertex. A hit darkens the vertex once per ray, so a vertex can be darkened twice.
			hits=Physics.RaycastAll(vworldpos+Vector3.up*100,Vector3.down, 99);
			hits2=Physics.RaycastAll(vworldpos-sundir*100,sundir, 99);
			vcolors[i]=Color.white;
			
			for(int h=0; h<hits.Length;h++){
				if(hits[h].collider.isTrigger==false){
					// The weight is (angle/180 + normal.z) * 0.5. An angle of 90 with normal.z 0
					// gives 0.25.
					vcolors[i]*=Color.Lerp(Color.white,createlevel.instance.shadowColorTransparencia,(Vector3.Angle(mesh.normals[i],sundir)/180+mesh.normals[i].z)*0.5f);
					break;
				}
			}
			for(int h=0; h<hits2.Length;h++){
				if(hits2[h].collider.isTrigger==false){
					vcolors[i]*=Color.Lerp(Color.white,createlevel.instance.shadowColor,(Vector3.Angle(mesh.normals[i],sundir)/180+mesh.normals[i].z)*0.5f);
					break;
				}
			}
			if(mesh.colors.Length>1){
				vcolors[i].a=mesh.colors[i].a;
			}
		}
		mesh.colors=vcolors;
	}

	/// <summary>
	/// Any car entering one of this piece's trigger colliders is reset.
	/// </summary>
	void OnTriggerEnter(Collider other){
		PlayerCar pcar;
		pcar= other.GetComponent<PlayerCar>();
		if(pcar!=null){
			pcar.resetCar();
		}
	}
	Color getpixelinterpolado (Texture2D tex,float x, float y){
		x=x/tex.width;
		y=y/tex.height;
		return tex.GetPixelBilinear(x,y);
	}
	float intinterpolado(float x){
		x=Mathf.Abs(x);
		return Mathf.Lerp(createlevel.tablar[Mathf.FloorToInt(x)],createlevel.tablar[Mathf.CeilToInt(x)],x-Mathf.Floor(x));

	}
	// Update is called once per frame
	void Update () {
	
	}
}
