/*
 * Bends track piece meshes along the curve held in createlevel's image and running-sum table
 * tablar, then bakes sun shadows into vertex colours. Start sends this object and each direct
 * child with a MeshFilter through childdistort, which moves every vertex, adds a MeshCollider,
 * clears local y and z, and starts Childvcolorize over later frames. Everything read from
 * createlevel is static, so levelImagenS, tablar, lapsS and instance must be set before this Start
 * runs.
 */
using UnityEngine;
using System.Collections;

public class distort2 : MonoBehaviour {
 Texture2D level;
	 float cantidadx=0.4f; //cantidad de modificacion de las curvas de la imagen en los ejes xy
	 float cantidady=0.3f;
	 float anchocurvas=0.1f; // que ancho tiene lo que le afecta la curva
	public float cantidadz=0.25f; // cantidad en el eje z
	

	// curvea los niveles
	void Start () {
		level=createlevel.levelImagenS;
		// This object needs its own MeshFilter; only children are checked for one.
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
			// Both axes take world values, and y is read from the vertex after its z was already
			// replaced.
			vertices[i].z=child.transform.TransformPoint(vertices[i]).z; // para saber la rotacion de los vertices transformados
			vertices[i].y=child.transform.TransformPoint(vertices[i]).y;
					// Index into tablar: world x times 8.56, floored, wrapped by 2048 times image
					// height times laps, with Abs for negative x. For x 100 this gives 856, and
					// because lugar is whole the Lerp weight is 0, so giro is just tablar[856].
					float lugar=Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x*8.56f)%(2048*(level.height*createlevel.lapsS)); // saber la posicion del modelo frente a la textura para hacer una curva precisa i es la posicion en x del modelo
					float nipos=Mathf.FloorToInt(child.transform.TransformPoint(vertices[i]).x*8.56f);
			float giro=(Mathf.Lerp(createlevel.tablar[Mathf.Abs(Mathf.FloorToInt(lugar))],createlevel.tablar[Mathf.Abs(Mathf.CeilToInt(lugar))],(lugar)-Mathf.Floor(lugar)));
					
					
					
					
				
				// Column nipos, row nipos/2048; both Lerp ends are the same pixel, so x is (red -
				// 0.5) * 10 and z the same for green, e.g. red 0.6 gives 1.
				float x=((Mathf.Lerp(level.GetPixel( Mathf.FloorToInt(nipos),Mathf.FloorToInt(nipos/2048)).r,level.GetPixel(Mathf.CeilToInt(nipos) ,Mathf.FloorToInt(nipos/2048)).r,(nipos)-Mathf.Ceil(nipos)))-0.5f)*10;
					float z=((Mathf.Lerp(level.GetPixel( Mathf.FloorToInt(nipos),Mathf.FloorToInt(nipos/2048)).g,level.GetPixel(Mathf.CeilToInt(nipos) ,Mathf.FloorToInt(nipos/2048)).g,(nipos)-Mathf.Ceil(nipos)))-0.5f)*10;
					
					// Each step uses the vertex as the step before left it: with z 2 and x 1, z
					// drops by 1 + 2 * 0.1 * 0.5 = 1.1 to 0.9, and the next line shifts left by
					// 0.9 * 1 * 0.4 = 0.36.
					vertices[i]-=Vector3.forward*(1+vertices[i].z*anchocurvas*Mathf.Abs(x-0.5f)); // modificamos posicion eje forward del modelo para dejarlo recto
					vertices[i]+=Vector3.left*vertices[i].z*x*cantidadx; //colocamos en el mundo la curva
					// Per unit of giro the piece moves 0.3 forward and 0.035 left; per unit of
					// green it rises 0.25.
					vertices[i]+=Vector3.forward*giro*cantidady;
					vertices[i]+=Vector3.left*giro*0.035f;
					vertices[i]+=Vector3.up*z*cantidadz;
				}
				mesh.vertices=vertices;
				mesh.RecalculateBounds();
				MeshCollider col;
				col=(MeshCollider )child.gameObject.AddComponent(typeof(MeshCollider ));
		// name is this object's, so every piece under a Cube object gets a convex trigger, which
		// Unity requires for trigger mesh colliders.
		if(name.Contains("Cube")){ // para el levelbuilder lo pondremos trigger en vez de colider con  fisica
			col.convex=true;
			col.isTrigger=true;
		}
		child.GetComponent<MeshRenderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
				// World y and z now live in the vertices, so the local offset is cleared.
				child.transform.localPosition=new Vector3(child.transform.localPosition.x,0,0);

		StartCoroutine(Childvcolorize(child));
		
			
	}
	IEnumerator vcolorize(){ // calzular las sombras
		Mesh mesh=GetComponent<MeshFilter>().mesh;
		Vector3 sundir=GameManager.gamemanager.sun.forward;
		Renderer renderer = GetComponent<MeshRenderer>();
		Vector3[] vertices=mesh.vertices;
		Color[] vcolors=new Color[vertices.Length];
		int i=0;
		int wait=0;
		
		while(i<vertices.Length){
			RaycastHit rh;
			// The ray starts 0.001 along the normal so it doesn't hit its own surface, and heads
			// toward the sun.
			bool shadow=Physics.Raycast(transform.TransformPoint(vertices[i]+mesh.normals[i]*0.001f),-sundir,out rh);
			if(shadow &&rh.triangleIndex!=-1 && rh.triangleIndex*3<mesh.triangles.Length){
				int trindex=rh.triangleIndex;
				int v1=mesh.triangles[trindex*3];
				int v2=mesh.triangles[trindex*3+1];
				int v3=mesh.triangles[trindex*3+2];
				int materialindex=-1;
				// Finds the submesh holding the hit triangle; render queue 2000 picks shadowColor,
				// anything else shadowColorTransparencia.
				for(int mt=0; mt<mesh.subMeshCount;mt++){ // seria para solo un triangulo
					int [] tr=mesh.GetTriangles(mt);
					for (int ti=0; ti<tr.Length;ti+=3){
						if(tr[ti]==v1 && tr[ti+1]==v2 && tr[ti+2]==v3){
							materialindex=mt;
							break;
						}
					}
					if(materialindex!=-1){
						break;
					}
				}
				if(materialindex!=-1 && renderer.sharedMaterials[materialindex].renderQueue==2000 ){
					// Blend weight is (angle to sundir / 180 + normal.z) / 2: a normal facing
					// straight back at the sun with z 0 gives 0.5.
					vcolors[i]=  Color.Lerp(Color.white,createlevel.instance.shadowColor,(Vector3.Angle(mesh.normals[i],sundir)/180+mesh.normals[i].z)*0.5f);
					
				}
				else {
					vcolors[i]=  Color.Lerp(Color.white,createlevel.instance.shadowColorTransparencia,(Vector3.Angle(mesh.normals[i],sundir)/180+mesh.normals[i].z)*0.5f);
					
				}
				
			}
			else{
				vcolors[i]=Color.white;
			}
			if(mesh.colors.Length>1){
				vcolors[i].a=mesh.colors[i].a;
			}
			// wait is not reset here, so after the first 1001 vertices it pauses a frame per
			// vertex.
			if(wait>1000){
				yield return null;
			}
			wait=wait+1;
			i+=1;
		}
		mesh.colors=vcolors;
	}
	IEnumerator Childvcolorize(Transform  child){
		Mesh mesh=child.GetComponent<MeshFilter>().mesh;
		Vector3 sundir=GameManager.gamemanager.sun.forward;
		Renderer renderer = child.GetComponent<MeshRenderer>();
		Vector3[] vertices=mesh.vertices;
		Color[] vcolors=new Color[vertices.Length];
		int i=0;
		int wait=0;
		
		while(i<vertices.Length){
			RaycastHit rh;
			bool shadow=Physics.Raycast(child.TransformPoint(vertices[i]+mesh.normals[i]*0.001f),-sundir,out rh);
			if(shadow &&rh.triangleIndex!=-1 && rh.triangleIndex*3<mesh.triangles.Length){
				int trindex=rh.triangleIndex;
				int v1=mesh.triangles[trindex*3];
				int v2=mesh.triangles[trindex*3+1];
				int v3=mesh.triangles[trindex*3+2];
				int materialindex=-1;
				for(int mt=0; mt<mesh.subMeshCount;mt++){ // seria para solo un triangulo
					int [] tr=mesh.GetTriangles(mt);
					for (int ti=0; ti<tr.Length;ti+=3){
						if(tr[ti]==v1 && tr[ti+1]==v2 && tr[ti+2]==v3){
							materialindex=mt;
							break;
						}
					}
					if(materialindex!=-1){
						break;
					}
				}
				if(materialindex!=-1 && renderer.sharedMaterials[materialindex].renderQueue==2000 ){
					vcolors[i]=  Color.Lerp(Color.white,createlevel.instance.shadowColor,(Vector3.Angle(mesh.normals[i],sundir)/180+mesh.normals[i].z)*0.5f);
					
				}
				else {
					vcolors[i]=  Color.Lerp(Color.white,createlevel.instance.shadowColorTransparencia,(Vector3.Angle(mesh.normals[i],sundir)/180+mesh.normals[i].z)*0.5f);
					
				}
				
			}
			else{
				vcolors[i]=Color.white;
			}
			if(mesh.colors.Length>1){
				vcolors[i].a=mesh.colors[i].a;
			}
			// About a thousand vertices are done each frame.
			if(wait>1000){
				wait=0;
				yield return null;
			}
			wait=wait+1;
			i+=1;
		}
		mesh.colors=vcolors;
	}
	void OnTriggerEnter(Collider other){
		PlayerCar pcar;
		pcar= other.GetComponent<PlayerCar>();
		if(pcar!=null){
			pcar.resetCar();
		}
	}
	void Start2 () {
		level=createlevel.levelImagenS;
		Mesh mesh;
		mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices;
		vertices = mesh.vertices;
		
		for (int i=0; i<vertices.Length; i++) {
			Vector3 originalpos=vertices[i];
			Color pixel=getpixelinterpolado(level,transform.TransformPoint(vertices[i]).x*7,Mathf.Floor(transform.TransformPoint(vertices[i]).x*7/level.width));
			// Red becomes an angle of red * 360 degrees; red 0.25 gives 90, so x moves by 0.25
			// times the original y and the cosine term adds nothing to y.
			vertices[i].x+=Mathf.Sin(Mathf.Deg2Rad*(pixel.r*360))*originalpos.y*0.25f;
			vertices[i].y+=Mathf.Cos(Mathf.Deg2Rad*(pixel.r*360))*originalpos.y*0.25f;
			vertices[i].y+=intinterpolado(transform.TransformPoint(originalpos).x*7)*0.5f;
		}
		mesh.vertices=vertices;
		mesh.RecalculateBounds();
		MeshCollider col;
		col=(MeshCollider )gameObject.AddComponent(typeof(MeshCollider ));
		col.sharedMesh=mesh;
		
		
	}
	Color getpixelinterpolado (Texture2D tex,float x, float y){
		x=x/tex.width;
		y=y/tex.height;
		return tex.GetPixelBilinear(x,y);
	}
	
	/// <summary>
	/// Negative positions are mirrored; 3.25 gives 0.75 of tablar[3] plus 0.25 of tablar[4].
	/// </summary>
	float intinterpolado(float x){
		x=Mathf.Abs(x);
		return Mathf.Lerp(createlevel.tablar[Mathf.FloorToInt(x)],createlevel.tablar[Mathf.CeilToInt(x)],x-Mathf.Floor(x));
		
	}
	// Update is called once per frame
	void Update () {
		
	}
}
