/*
 * Binds a toggle to an integer PlayerPrefs entry keyed by the PlayerPrefsToSet string, and raises
 * ToggleChange with the state each time it is written. Awake reads the stored value, falling back
 * to DefaultValue, sets the toggle, writes the value back and fires the event once, so listeners
 * receive the starting state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class PlayerPrefsEvent : UnityEvent<bool>
{

}

public class PlayerPrefsToggleBehaviour : MonoBehaviour
{
    public string PlayerPrefsToSet;
    public bool DefaultValue;

    public TextMeshProUGUI NameText;
    public Toggle Toggle;

    private const string TOGGLE_PREFIX = "PlayerPrefsToggle";

    public PlayerPrefsEvent ToggleChange;

    private void Awake()
    {
        if (IsToggleSet())
        {
            // This rewrites an existing value as 0 or 1; a stored 5, for example, becomes 0.
            ActivateToggle(GetToggle());
        }
        
        Toggle.isOn = GetToggle();

        UpdateToggleInPlayerPrefs();

        NameText.text = PlayerPrefsToSet;
    }

    public void OnToggleNameClick()
    {
        Toggle.isOn = !Toggle.isOn;
        OnToggleChange(Toggle.isOn);
    }

    private bool GetToggle()
    {
        // DefaultValue matters only when the key is missing; any stored number other than 1 counts
        // as off.
        return PlayerPrefs.GetInt(GetToggleString(), DefaultValue == true ? 1 : 0) == 1;
    }

    private void ActivateToggle(bool shouldBeActive)
    {
        PlayerPrefs.SetInt(GetToggleString(), shouldBeActive ? 1 : 0);
    }

    public void OnToggleChange(bool isOn)
    {
        UpdateToggleInPlayerPrefs();
    }

    private string GetToggleString()
    {
        return PlayerPrefsToSet;
    }

    private bool IsToggleSet()
    {
        return PlayerPrefs.HasKey(GetToggleString());
    }

    private void UpdateToggleInPlayerPrefs()
    {
        PlayerPrefs.SetInt(GetToggleString(), Toggle.isOn ? 1 : 0);
        ToggleChange.Invoke(Toggle.isOn);
    }
}	
