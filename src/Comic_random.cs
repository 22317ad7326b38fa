using UnityEngine;

public class Comic_random : MonoBehaviour {
	
	public Texture2D Effect;
	public Camera camera;
	
	public Transform Plano;
	
	public Material MEfecto;
	
	private Texture2D lastImage;
	
	
	void Update () {
		
		
		// Desktop editors and players capture on Fire1, iPhone captures when the first touch ends,
		// and other platforms never capture.
		if ((Application.platform == RuntimePlatform.WindowsEditor)||(Application.platform == RuntimePlatform.WindowsPlayer)||(Application.platform == RuntimePlatform.OSXEditor)||(Application.platform == RuntimePlatform.OSXPlayer)) {
					if (Input.GetButtonDown("Fire1")){
						Debug.Log("mouse!!!!");
						TakeScreenshot();
					}
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
					if (Input.touchCount > 0){
						if(Input.GetTouch(0).phase==TouchPhase.Ended){
							TakeScreenshot();	
						}
					}			
		}
		
	}
	private void TakeScreenshot(){
		
		Texture2D image = Screenshot("_");
		
		// Every capture clones a new plane, so repeated clicks stack planes in front of the
		// camera.
		GameObject planoBig = BigPanel(camera);
		Comic_Effect(image,planoBig);
		if (lastImage != null) Destroy(lastImage);
		lastImage = image;
	
	}
	GameObject BigPanel(Camera camera)
	{

		GameObject BigPlane = Instantiate(Plano.gameObject) as GameObject;
		BigPlane.transform.position = camera.transform.position;
		BigPlane.transform.parent = camera.transform;

		BigPlane.transform.localPosition = new Vector3(0,0,1f);
		// LookAt aims the plane's forward at the camera; the 180° turn flips it so the opposite
		// face points at the camera.
		BigPlane.transform.LookAt(camera.transform.position);
		BigPlane.transform.Rotate(0,180,0,Space.Self);
		
		//para que el plano ejerza de background a full screen, si el plano no cubre toda la pantalla, usar una de estas varibles u otras, habria q ajustarla
		
		float ratio = camera.GetScreenWidth()/camera.GetScreenHeight();
		// Height stays 0.58 and width follows the aspect ratio: at 1024x768 the ratio is 1.333,
		// giving an x scale of 0.773.
		BigPlane.transform.localScale = new Vector3(0.58f * ratio, 0.58f , 1);
		BigPlane.renderer.material = MEfecto;
		
		return BigPlane;
		
	}
	private Texture2D Screenshot(string info){
		
		// Renders the camera into an offscreen target at screen size and reads the pixels back.
		// Both targets are reset before Destroy so later frames draw to the screen again.
		RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		//PA QUE LA CAMARA RENDERICE EN UN TEXTURE DETERMINADO
		
		camera.targetTexture =renderTexture;	//XQ EN EL SHADER ESTA HABILITADO _MainTex y se asigna con sharedMaterial.SetTexture
		Texture2D Pantallazo = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		camera.Render();
		RenderTexture.active = renderTexture;
			//CAPTURAMOS PIXELS DE RenderTexture a mi texture que quiero...
		Pantallazo.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		camera.targetTexture = null;
		RenderTexture.active = null;
		
		Destroy (renderTexture);
		
		byte[] bytes = Pantallazo.EncodeToPNG();
		Destroy(Pantallazo);
		
		// The 4x4 size is temporary; LoadImage resizes the texture to the PNG's dimensions.
		Texture2D tex2d = new Texture2D(4,4);
		tex2d.LoadImage(bytes);
		return tex2d;
	}
	
	void Comic_Effect(Texture2D image,GameObject obj){
		
		// This edits the shared MEfecto material, so every renderer using it changes together.
		obj.renderer.sharedMaterial.shader = Shader.Find("Night Vigilante/Comic Dot Effect");
		
		obj.renderer.sharedMaterial.SetTexture("_MainTex", image);
		obj.renderer.sharedMaterial.SetTexture("_Effect", Effect);
		
			float aux = 100*Screen.width/1024f;
		// The dot texture tiles 100 times per 1024 pixels: 1280x720 gives 125 x 70.3125.
		obj.renderer.sharedMaterial.SetTextureScale("_Effect", new Vector2(100*Screen.width/1024f,100*Screen.height/1024f));
		obj.renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(1,1));
	}
}
