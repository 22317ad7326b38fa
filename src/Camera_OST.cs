/*
 * Holds camera references and settings, but its Start, Init and Update bodies are empty.
 */
using UnityEngine;

public class Camera_OST : MonoBehaviour {
	
	
	public Transform standardPos;
	
	public Transform transform;
	public Transform player;
	public float smooth = 10;
	Camera cam;
	Vector3 rotacion = new Vector3 (0, 270, 180);
	public void Start(){
	}
	public void Init(Transform _player){
	}
	void Update () {
	}
}
