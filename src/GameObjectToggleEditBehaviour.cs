/*
 * Keeps a game object and its extra objects active or inactive to match a toggle, remembering the
 * state in PlayerPrefs. Awake applies any saved state first, then sets the toggle from the main
 * object and writes that back, so the objects, the toggle and the stored value agree.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameObjectToggleEditBehaviour : MonoBehaviour
{
    // panel to disable/enable
    public GameObject GameObjectToToggle;
    public GameObject[] ExtraGameObjects;

    // Changes the toggle text to the game object name
    public TextMeshProUGUI GameObjectNameText;
    public Toggle Toggle;

    /// <summary>
    /// The key is this prefix plus the object's name, so objects with the same name share one
    /// stored state.
    /// </summary>
    private const string TOGGLE_PREFIX = "Toggle";

    private void Awake()
    {
        if (IsToggleSet())
        {
            ActivateGameObjects(GetToggle());
        }

        // With no saved key, this makes the object's scene state the stored state.
        Toggle.isOn = GameObjectToToggle.activeSelf;

        UpdateToggleInPlayerPrefs();

        GameObjectNameText.text = GameObjectToToggle.name;
    }

    public void OnToggleNameClick()
    {
        Toggle.isOn = !Toggle.isOn;
        OnToggleChange(Toggle.isOn);
    }

    private void ActivateGameObjects(bool shouldBeActive)
    {
        GameObjectToToggle.SetActive(shouldBeActive);

        for (int i = 0; i < ExtraGameObjects.Length; i++)
        {
            ExtraGameObjects[i].SetActive(shouldBeActive);
        }
    }

    public void OnToggleChange(bool isOn)
    {
        ActivateGameObjects(isOn);
        UpdateToggleInPlayerPrefs();
    }

    private string GetToggleString()
    {
        return TOGGLE_PREFIX + GameObjectToToggle.name;
    }

    private bool IsToggleSet()
    {
        return PlayerPrefs.HasKey(GetToggleString());
    }

    private bool GetToggle()
    {
        // Only a stored 1 counts as on. A 0, a missing key (which gives -1) or any other number
        // reads as off.
        if (PlayerPrefs.GetInt(GetToggleString(), -1) != 1) return false;
        return true;
    }

    private void UpdateToggleInPlayerPrefs()
    {
        PlayerPrefs.SetInt(GetToggleString(), Toggle.isOn ? 1 : 0);
    }
}	
