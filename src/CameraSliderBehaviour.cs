using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Labels a slider with its value at two decimals, for example 12.345 shows as "12.35". It
/// refreshes every frame.
/// </summary>
public class CameraSliderBehaviour : MonoBehaviour
{
    public TextMeshProUGUI ValueText;
    public Slider Slider;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        ValueText.text = Slider.value.ToString("f2");
    }
}	
