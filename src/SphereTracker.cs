/*
 * Feeds a plane's material the world positions and radii of three hidden spheres on a skeleton:
 * the hips and both feet. Start finds them under the parent transform and turns off their
 * renderers. Update then copies their positions every frame into named shader properties.
 */
using UnityEngine;

public class SphereTracker : MonoBehaviour {

	Material planeMaterial;
	GameObject pelvisSphere;
	GameObject rightFootSphere;
	GameObject leftFootSphere;

	// Use this for initialization
	void Start () {
		planeMaterial = gameObject.renderer.material;
		
		Transform skeletonTransform = gameObject.transform.parent;
		pelvisSphere = skeletonTransform.Find("Root/Hips/HipSphere").gameObject;
		pelvisSphere.renderer.enabled = false;		
		
		rightFootSphere = gameObject.transform.parent.FindChild("Root/Hips/RightUpLeg/RightLeg/RightFoot/RightSphere").gameObject;
		rightFootSphere.renderer.enabled = false;
		leftFootSphere = gameObject.transform.parent.FindChild("Root/Hips/LeftUpLeg/LeftLeg/LeftFoot/LeftSphere").gameObject;
		leftFootSphere.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		planeMaterial.SetVector("_Pelvis", pelvisSphere.transform.position);
		// Radius is half the local x scale, e.g. 0.4 gives 0.2; any parent scaling is left out.
		planeMaterial.SetFloat("_PelvisRadius",pelvisSphere.transform.localScale.x/2);
		
		planeMaterial.SetVector("_RightFoot", rightFootSphere.transform.position);
		planeMaterial.SetFloat("_RightFootRadius", rightFootSphere.transform.localScale.x/2);
		
		planeMaterial.SetVector("_LeftFoot", leftFootSphere.transform.position);
		planeMaterial.SetFloat("_LeftFootRadius", leftFootSphere.transform.localScale.x/2); 
	}
}
