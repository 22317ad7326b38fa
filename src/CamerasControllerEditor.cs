/*
 * Keeps a fixed pool of offscreen cameras, each rendering into its own texture that is shown
 * through its own material, and lends them out by name to scene pivots or character camera points.
 * Awake builds the pool inactive and finds the pivot transforms. SetCameras(CharacterGameCamera)
 * claims one camera per view name, parents it to the matching pivot and caches it under that name;
 * SetRenderer later looks a name up, puts its material on a panel and renders one frame. An active
 * camera counts as taken, so ResetCameras must run before the views are claimed again, and
 * OnDestroy frees the textures and materials.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CamerasControllerEditor : MonoBehaviour {

    /// <summary>
    /// A camera and the material that shows its render texture, stored under a view name in
    /// cacheCameras.
    /// </summary>
    public class CameraData
    {
        public Camera camera;
        public Material material;
        public PanelCameraFrame.FrameType type;
    }

    /// <summary>
    /// Pool size, read once in Awake, so later changes add no cameras; with the default of 5, only
    /// the first five views requested by SetCameras(CharacterGameCamera) get one.
    /// </summary>
    public int maxCameras = 5;
    private List<Camera> cameras = new List<Camera>();
    private List<Material> materials = new List<Material>();
    private List<RenderTexture> renderTextures = new List<RenderTexture>();
    /// <summary>
    /// Maps a view name to its claimed camera; names are enum names, with a 1, 2, 3 or 4 suffix for
    /// Defeat and Victory.
    /// </summary>
    private Dictionary<string, CameraData> cacheCameras = new Dictionary<string, CameraData>();
    private CameraData lastCameraData = null;

    public Transform scenaryPivot;
    public Transform enemiesPivot;
    public Transform arrivePivot;
    public Transform stealthPivot;
    public Transform takeCoverPivot;
    public Transform takingCoverPivot;
    public Transform runPosPivot;

    public void Awake()
    {
        for (int i = 0; i < maxCameras; i++)
        {
            GameObject go = new GameObject("Camera_" + i, typeof(Camera));
            Camera cam = go.GetComponent<Camera>();
            cam.transform.parent = transform;
            cam.transform.localPosition = Vector3.zero;
            cam.transform.localRotation = Quaternion.identity;
            cam.farClipPlane = 100;

            // Each camera gets its own 1024×1024 texture with a 16-bit depth buffer, so the pool
            // costs one such texture per camera.
            RenderTexture rt = new RenderTexture(1024, 1024, 16, RenderTextureFormat.Default);
            rt.name = "RenderTexture_" + i;
            rt.antiAliasing = 1;
            rt.Create();
            cam.targetTexture = rt;

            // This material shows camera i's texture; the three pool lists share index i, which
            // SetCameras relies on when pairing cameras[index] with materials[index].
            Material material = new Material(Shader.Find("Night Vigilante/Unlit Color"));
            material.mainTexture = rt;

            materials.Add(material);
            cam.backgroundColor = new Color(0, 0, 0, 1);
            cameras.Add(cam);
            renderTextures.Add(rt);

            // Inactive means free: GetAvailableCameraIndex hands out only cameras whose object is
            // inactive.
            go.SetActive(false);
        }

        // Without the pivot root, scenaryPivot falls back to this object and the other pivots keep
        // their Inspector values, which may be null; SetCameras then logs an error for those
        // views.
        if(GameObject.Find("_SCENARY_CAMERA_PIVOTS/ScenaryPivot") == null)
        {
            scenaryPivot = this.transform;
            return;
        }

        // Once ScenaryPivot exists, every other pivot path must exist too, or reading .transform
        // on a null Find result throws.
        scenaryPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/ScenaryPivot").transform;
        enemiesPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/EnemiesPivot").transform;
        arrivePivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/ArrivePivot").transform;
        stealthPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/StealthPivot").transform;
        takeCoverPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/TakeCoverPivot").transform;
        takingCoverPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/TakingCoverPivot").transform;
        runPosPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/RunPosPivot").transform;
    }

    void OnDestroy()
    {
        // Textures are released and destroyed and materials destroyed; Destroy(cam) removes only
        // the Camera component, not its object.
        renderTextures.ForEach(rt => { rt.Release(); Destroy(rt); });
        materials.ForEach(mat => Destroy(mat));
        cameras.ForEach(cam => Destroy(cam));
    }

    /// <summary>
    /// Returns every camera to the pool: inactive, back under this object at its origin, without
    /// any added Camera_OST. It also forgets all claimed names so they can be claimed again.
    /// </summary>
    public void ResetCameras()
    {
        for (int i = 0; i < cameras.Count; i++)
        {
            if(cameras[i] != null)
            {
                cameras[i].gameObject.SetActive(false);
                cameras[i].transform.parent = this.transform;
                cameras[i].transform.localPosition = Vector3.zero;
                cameras[i].transform.localRotation = Quaternion.identity;

                if (cameras[i].gameObject.GetComponent<Camera_OST>() != null)
                    Destroy(cameras[i].gameObject.GetComponent<Camera_OST>());
            }
        }

        lastCameraData = null;
        cacheCameras.Clear();
    }

    /// <summary>
    /// Returns the index of the first camera whose own active flag is off, or -1 when every camera
    /// is taken.
    /// </summary>
    public int GetAvailableCameraIndex()
    {
        var availables = from c in cameras where !c.gameObject.activeSelf select c;

        if (availables.Count() <= 0)
            return -1;

        return cameras.FindIndex(c => c == availables.First());
    }

    /// <summary>
    /// Requests a camera for each of eighteen views, seven scene pivots then eleven character
    /// points, in this order; once the pool runs out, the remaining requests only log an error.
    /// </summary>
    public void SetCameras(CharacterGameCamera characaterCamera)
    {
        SetCameras(PanelCameraFrame.FrameType.Render_ArrivePivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_ArrivePivot));
        SetCameras(PanelCameraFrame.FrameType.Render_EnemiesPivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_EnemiesPivot));
        SetCameras(PanelCameraFrame.FrameType.Render_ScenaryPivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_ScenaryPivot));
        SetCameras(PanelCameraFrame.FrameType.Render_StealthPivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_StealthPivot));
        SetCameras(PanelCameraFrame.FrameType.Render_TakeCoverPivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_TakeCoverPivot));
        SetCameras(PanelCameraFrame.FrameType.Render_TakingCoverPivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_TakingCoverPivot));
        SetCameras(PanelCameraFrame.FrameType.Render_RunPosPivot.ToString(), GetTransformScenary(PanelCameraFrame.FrameType.Render_RunPosPivot));

        SetCameras(PanelCameraFrame.PlayerFrameType.Action1.ToString(), GetTransformScenary(PanelCameraFrame.PlayerFrameType.Action1, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Defeat.ToString() + "1", GetTransformScenary(PanelCameraFrame.PlayerFrameType.Defeat, 1, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Defeat.ToString() + "2", GetTransformScenary(PanelCameraFrame.PlayerFrameType.Defeat, 2, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Defeat.ToString() + "3", GetTransformScenary(PanelCameraFrame.PlayerFrameType.Defeat, 3, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Escape.ToString(), GetTransformScenary(PanelCameraFrame.PlayerFrameType.Escape, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Feet.ToString(), GetTransformScenary(PanelCameraFrame.PlayerFrameType.Feet, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Front.ToString(), GetTransformScenary(PanelCameraFrame.PlayerFrameType.Front, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.OTS.ToString(), GetTransformScenary(PanelCameraFrame.PlayerFrameType.OTS, characaterCamera));

        SetCameras(PanelCameraFrame.PlayerFrameType.Victory.ToString() + "1", GetTransformScenary(PanelCameraFrame.PlayerFrameType.Victory, 1, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Victory.ToString() + "2", GetTransformScenary(PanelCameraFrame.PlayerFrameType.Victory, 2, characaterCamera));
        SetCameras(PanelCameraFrame.PlayerFrameType.Victory.ToString() + "4", GetTransformScenary(PanelCameraFrame.PlayerFrameType.Victory, 4, characaterCamera));
    }

    public Transform GetTransformScenary(PanelCameraFrame.PlayerFrameType type, CharacterGameCamera characaterCamera)
    {
        return GetTransformScenary(type, 0, characaterCamera);
    }
    /// <summary>
    /// num selects the numbered Defeat or Victory point and is ignored for other types; any type
    /// not listed returns null, which SetCameras reports as a missing pivot.
    /// </summary>
    public Transform GetTransformScenary(PanelCameraFrame.PlayerFrameType type, int num, CharacterGameCamera characaterCamera)
    {
        switch (type)
        {
            case PanelCameraFrame.PlayerFrameType.Action1:
                return characaterCamera.playerAction1;
            case PanelCameraFrame.PlayerFrameType.Defeat:
                return characaterCamera.FindCameraEditor("Defeat", num);
            case PanelCameraFrame.PlayerFrameType.Escape:
                return characaterCamera.playerEscape;
            case PanelCameraFrame.PlayerFrameType.Feet:
                return characaterCamera.playerFeet;
            case PanelCameraFrame.PlayerFrameType.Front:
                return characaterCamera.playerFront;
            case PanelCameraFrame.PlayerFrameType.OTS:
                return characaterCamera.playerOTS;
            case PanelCameraFrame.PlayerFrameType.Victory:
                return characaterCamera.FindCameraEditor("Victory", num);
        }

        return null;
    }

    public Transform GetTransformScenary(PanelCameraFrame.FrameType type)
    {
        switch (type)
        {
            case PanelCameraFrame.FrameType.Render_ScenaryPivot:
                return scenaryPivot;

            case PanelCameraFrame.FrameType.Render_EnemiesPivot:
                return enemiesPivot;

            case PanelCameraFrame.FrameType.Render_ArrivePivot:
                return arrivePivot;

            case PanelCameraFrame.FrameType.Render_StealthPivot:
                return stealthPivot;

            case PanelCameraFrame.FrameType.Render_TakeCoverPivot:
                return takeCoverPivot;

            case PanelCameraFrame.FrameType.Render_TakingCoverPivot:
                return takingCoverPivot;

            case PanelCameraFrame.FrameType.Render_RunPosPivot:
                return runPosPivot;
        }

        return null;
    }
    
    /// <summary>
    /// Takes the first free camera; if pivot is null it returns before activating that camera, so
    /// it stays free for the next view.
    /// </summary>
    public void SetCameras(string cameraType, Transform pivot)
    {
        int index = GetAvailableCameraIndex();

        if (index == -1)
        {
            Debug.LogError("No Cameras Available");
            return;
        }

        var cam = new CameraData();
        cam.camera = cameras[index];
        cam.material = materials[index];

        if (pivot == null)
        {
            Debug.LogError("No pivot found for this camera type [" + cameraType + "]");
            return;
        }

        cam.camera.gameObject.SetActive(true);
        // A name already claimed must first be freed with ResetCameras, since Dictionary.Add
        // throws on a key that is already present.
        cacheCameras.Add(cameraType, cam);

        cam.camera.transform.parent = pivot;
        cam.camera.transform.localPosition = Vector3.zero;
        cam.camera.transform.localRotation = Quaternion.identity;

        // After aligning with the pivot, the camera is rolled half a turn about its own forward
        // axis, so its image is turned 180 degrees relative to the pivot's orientation.
        cam.camera.transform.Rotate(new Vector3(0, 0, 180), Space.Self);
    }

    /// <summary>
    /// Unknown names do nothing. For a claimed name it reactivates the camera, puts its material on
    /// panelRenderer and calls Render to draw one frame into the texture right away.
    /// </summary>
    public void SetRenderer(string cameraType, ref Renderer panelRenderer)
    {
        CameraData camData = null; 

        if ( cacheCameras.ContainsKey(cameraType))
            camData = cacheCameras[cameraType];

        if (camData != null)
        {
            camData.camera.gameObject.SetActive(true);
            panelRenderer.material = cacheCameras[cameraType].material;
            camData.camera.Render();
        }
    }

}
