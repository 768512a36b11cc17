/*
 * A level-jump input field plus buttons that send next, previous and go-to requests to the
 * LevelManager.
 */
using TMPro;
using UnityEngine;

public class ProgressionEditBehaviour : MonoBehaviour
{
    public TMP_InputField LevelInputField;

    // Start is called before the first frame update
    private void Start()
    {
        LevelInputField.text = "";
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void OnNextLevelClick()
    {
        Singleton<LevelManager>.Instance.GoToNextLevel();
    }

    public void OnPreviousLevelClick()
    {
        Singleton<LevelManager>.Instance.GoToPreviousLevel();
    }

    public void OnGoToLevelClick()
    {
        // Text that does not parse as an int is ignored, and the field is cleared either way.
        if (int.TryParse(LevelInputField.text, out int levelNumber))
        {
            Singleton<LevelManager>.Instance.GoToLevel(levelNumber);
        }
        LevelInputField.text = "";
    }
}	
