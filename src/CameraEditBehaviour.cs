/*
 * Lets sliders edit a Cinemachine virtual camera's target offset, rotation, field of view and
 * framing distance, and keeps those settings in PlayerPrefs as JSON. Every edit goes through one
 * CameraInfo: a slider handler changes one field of it, then UpdateCamera applies all four fields
 * and saves them under the user key. UpdateLayout works the other way, copying the live camera
 * values into the sliders while isInitialized is false so that the handlers ignore the events this
 * raises. Awake picks the starting values, Start refreshes the sliders, and the restore action
 * reapplies the default snapshot.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class CameraEditBehaviour : MonoBehaviour
{
    // Ref to cameras
    public CinemachineVirtualCamera CameraToEdit;

    // Sets the camera offset on valuechange
    public CameraTargetBehaviour CameraTarget;
    public Slider PosXSlider;
    public Slider PosYSlider;
    public Slider PosZSlider;

    // Sets the camera rotation on valuechange
    public Slider RotXSlider;
    public Slider RotYSlider;
    public Slider RotZSlider;

    // Sets the camera fieldofview on valuechange
    public Slider FOVSlider;

    // Sets the camera target distance on valuechange
    public Slider CameraDistanceSlider;


    // if it's initialized run updatelayout and returns when value changes
    private bool isInitialized;
    /// <summary>
    /// Working copy of all the settings. CameraOffset and CameraRotation are fields, so a handler
    /// can set one axis in place before the whole object is reapplied.
    /// </summary>
    private CameraInfo currentCameraInfo;
    private CinemachineFramingTransposer framingTransposer;
    /// <summary>
    /// Holds the user-edited settings and is rewritten on every applied change.
    /// </summary>
    private const string CAMERA_INFO_KEY = "CAMERA_INFO";
    /// <summary>
    /// Holds the baseline taken from the scene camera when neither key exists yet.
    /// </summary>
    private const string DEFAULT_CAMERA_INFO_KEY = "DEFAULT_CAMERA_INFO";

    private void Awake()
    {
        currentCameraInfo = new CameraInfo();
        
        // This must run before the loading below, because UpdateCamera, UpdateLayout and
        // InitializeCameraInfo all use framingTransposer.
        framingTransposer = CameraToEdit.GetCinemachineComponent<CinemachineFramingTransposer>();
        
        // Saved user settings win. If there are none and there is no default either, this is a
        // first run, so the scene camera's own values become the default. Otherwise the default is
        // loaded, and UpdateCamera also writes it under the user key, so the next Awake takes the
        // first branch.
        if (IsCameraInfoSavedToPlayerPrefs(false) == true)
        {
            LoadCameraInfo(false);
            UpdateCamera();
            UpdateLayout();
        }
        else if (IsCameraInfoSavedToPlayerPrefs(true) == false)
        {
            // No UpdateCamera call is needed here because the camera already has these values, and
            // no user key is written until a slider changes.
            InitializeCameraInfo();
            SaveCameraInfo(true);
        }
        else if (IsCameraInfoSavedToPlayerPrefs(true))
        {
            LoadCameraInfo(true);
            UpdateCamera();
            UpdateLayout();
        }
    }

    private void Start()
    {
        // This runs in every case, including the first-run branch that skips UpdateLayout in
        // Awake, and it is what first sets isInitialized.
        UpdateLayout();
    }

    /// <summary>
    /// Updates the layouts based on the current camera offset and distance
    /// </summary>
    private void UpdateLayout()
    {
        isInitialized = false;

        // pos
        PosXSlider.value = CameraTarget.Offset.x;
        PosYSlider.value = CameraTarget.Offset.y;
        PosZSlider.value = CameraTarget.Offset.z;

        // rot
        RotXSlider.value = CameraToEdit.transform.rotation.eulerAngles.x;
        RotYSlider.value = CameraToEdit.transform.rotation.eulerAngles.y;
        RotZSlider.value = CameraToEdit.transform.rotation.eulerAngles.z;

        // fov
        FOVSlider.value = CameraToEdit.m_Lens.FieldOfView;
        // target distance
        CameraDistanceSlider.value = framingTransposer.m_CameraDistance;



        // Setting the slider values above fires their change events. Because this flag is false
        // until here, those events return early instead of overwriting the loaded settings one
        // axis at a time.
        isInitialized = true;
    }

    /// <summary>
    /// Sets the offset and distance of the camera
    /// </summary>
    private void UpdateCamera()
    {
        CameraTarget.Offset = currentCameraInfo.CameraOffset;
        ChangeRotation(currentCameraInfo.CameraRotation);
        CameraToEdit.m_Lens.FieldOfView = currentCameraInfo.CameraFOV;
        framingTransposer.m_CameraDistance = currentCameraInfo.CameraDistance;

        // Because of this save, every slider movement writes PlayerPrefs.
        SaveCameraInfo();
    }

    private bool IsCameraInfoSavedToPlayerPrefs(bool isDefault)
    {
        return PlayerPrefs.HasKey(GetCameraKey(isDefault));
    }

    private void InitializeCameraInfo()
    {
        currentCameraInfo = new CameraInfo();
        currentCameraInfo.CameraOffset = CameraTarget.Offset;
        currentCameraInfo.CameraRotation = CameraToEdit.transform.rotation.eulerAngles;
        currentCameraInfo.CameraDistance = framingTransposer.m_CameraDistance;
        currentCameraInfo.CameraFOV = CameraToEdit.m_Lens.FieldOfView;
    }

    private string GetCameraKey(bool isDefault)
    {
        return isDefault ? DEFAULT_CAMERA_INFO_KEY : CAMERA_INFO_KEY;
    }

    private void SaveCameraInfo(bool isDefault = false)
    {
        string cameraInfoJson = JsonUtility.ToJson(currentCameraInfo);
        PlayerPrefs.SetString(GetCameraKey(isDefault), cameraInfoJson);
    }

    private void LoadCameraInfo(bool isDefault = false)
    {
        string cameraInfoJson = PlayerPrefs.GetString(GetCameraKey(isDefault));
        CameraInfo newCamInfo = new CameraInfo();
        // Overwriting a fresh instance means that any field missing from the JSON stays zero and
        // does not keep its previous value.
        JsonUtility.FromJsonOverwrite(cameraInfoJson, newCamInfo);
        currentCameraInfo = newCamInfo;
    }

    // target distance
    public void OnCameraDistanceValueChange(float newValue)
    {
        if (isInitialized == false)
            return;

        // This reads the slider rather than newValue and still reapplies every field, not just the
        // distance.
        currentCameraInfo.CameraDistance = CameraDistanceSlider.value;
        UpdateCamera();
    }

    // pos
    public void OnPosXValueChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraOffset.x = PosXSlider.value;
        UpdateCamera();
    }

    public void OnPosYValueChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraOffset.y = PosYSlider.value;
        UpdateCamera();
    }

    public void OnPosZValueChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraOffset.z = PosZSlider.value;
        UpdateCamera();
    }

    // rot
    public void OnRotXValueChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraRotation.x = RotXSlider.value;
        UpdateCamera();
    }

    public void OnRotYValueChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraRotation.y = RotYSlider.value;
        UpdateCamera();
    }

    public void OnRotZValueChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraRotation.z = RotZSlider.value;
        UpdateCamera();
    }

    public void OnFovChange(float newValue)
    {
        if (isInitialized == false)
            return;
        currentCameraInfo.CameraFOV  = FOVSlider.value;
        UpdateCamera();
    }

    private void ChangeRotation(Vector3 eulerAngles)
    {
        ChangeRotation(eulerAngles.x, eulerAngles.y, eulerAngles.z);
    }

    /// <summary>
    /// All three Euler components are replaced, so the result equals setting the rotation straight
    /// from x, y and z.
    /// </summary>
    private void ChangeRotation(float x, float y, float z)
    {
        Quaternion rotation = CameraToEdit.transform.rotation;
        Vector3 eulerAngles = rotation.eulerAngles;
        eulerAngles.x = x;
        eulerAngles.y = y;
        eulerAngles.z = z;
        rotation.eulerAngles = eulerAngles;
        CameraToEdit.transform.rotation = rotation;
    }

    public void OnRestoreDefaultClick()
    {
        // This check matters because Awake creates no default when user settings already exist.
        // UpdateCamera also copies the default over the user key, so earlier edits are lost.
        if (IsCameraInfoSavedToPlayerPrefs(true))
        {
            LoadCameraInfo(true);
            UpdateCamera();
            UpdateLayout();
        }
    }
    
    private void Update()
    {
    }
}	
