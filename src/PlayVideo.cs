using UnityEngine;

public class PlayVideo : MonoBehaviour {// To play a small video in android

	public UITexture SplashTexture;  //textura de inicio
	public GameObject NVSplash;//objeto que se muestra después del video
	public Texture2D blackScreen; //textura de negro
	public GameObject LarvaLogo;  //logo larva
	public bool OnStart = true;  //booleano del primer inicio del video
	
	void ActivateVideo () {
		if (OnStart) 
		{
			SplashTexture.mainTexture = blackScreen; //textura negro a la textura de inicio
			//aquí juega la función de reproducción, y hay que poner el nombre original del fichero del vídeo
			Handheld.PlayFullScreenMovie("Test4 compresion NV trailer.mp4" , Color.black, FullScreenMovieControlMode.CancelOnInput); //play video portada / el valor del color negro / solo se cancela cuando se toque la pantalla
		}
	}

	void ChangeSplash () {
		if (OnStart) 
		{
		NGUITools.SetActive (LarvaLogo, false); //aquí desactiva un primer elemento 
		NGUITools.SetActive (NVSplash, true); // y activa otro aquí
		OnStart = false;//no se vuelve a reproducir si el archivo ya se habia reproducido anteriormente
		 }
	}

	/// <summary>
	/// Invoke finds these methods by name, so renaming ActivateVideo or ChangeSplash silently stops
	/// them. The splash swap follows video start by 0.1 s.
	/// </summary>
	void Start () {
		Invoke("ActivateVideo", 3f); //despues de 3 segundos reproduce del archivo 
		Invoke("ChangeSplash", 3.1f);//a 3,1 segundos llama a funcion ChangeSplash
	}
	
	/// <summary>
	/// A tap replays the trailer with no OnStart check, so it still plays after the splash swap.
	/// </summary>
	void OnClick () {
			Handheld.PlayFullScreenMovie("Test4 compresion NV trailer.mp4" , Color.black, FullScreenMovieControlMode.CancelOnInput); //play video portada / el valor del color negro / solo se cancela cuando se toque la pantalla
	}
}
