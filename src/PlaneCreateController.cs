/*
 * Spawns one plane per atlas entry, sized to that entry's pixel rect, then sets the selector's
 * atlas and index before calling updateUV; Start runs this as a coroutine that pauses
 * newObjectTimeout seconds between planes.
 */
using UnityEngine;
using System.Collections;

public class PlaneCreateController : MonoBehaviour {
	
	
	public UFTAtlasMetadata metadata;
			
	public Material material;
	
	public float newObjectTimeout = 1.0f;
	
	
	IEnumerator GeneratePlanes()
	{
		for (int i = 0; i < metadata.entries.Length; ) 
		{
			UFTAtlasEntryMetadata entryMeta = metadata.entries[i];
			
			GameObject planeGO = UFTMeshUtil.createPlane(entryMeta.pixelRect.width, entryMeta.pixelRect.height);
			planeGO.renderer.material = material;
			
			PlaneController planeController = planeGO.AddComponent<PlaneController>();
			
			UFTSelectTextureFromAtlas textAtlasScript = planeGO.AddComponent<UFTSelectTextureFromAtlas>();
			
			textAtlasScript.atlasMetadata = metadata;
			// This is the loop's only increment: the entry gets index i, then i advances.
			textAtlasScript.textureIndex = i++;
			textAtlasScript.updateUV();
			
			yield return new WaitForSeconds(newObjectTimeout);
		}
	}
	
	void Start () 
	{
		StartCoroutine(GeneratePlanes() );
	}
}
