/*
 * Shows level progress with one of two sliders chosen in the Inspector: a stage slider built from
 * indicator images, or a fill slider wrapping a Unity Slider. Awake activates only the chosen
 * slider's object. Fill forwards a value to that slider, and while the panel is enabled it refills
 * from LevelManager on every progress or level change.
 */
using UnityEngine;
using UnityEngine.UI;
using Belnolio.Panels;

/// <summary>
/// Clamps to 0..1 and mirrors the value to the Slider; the serialized default reaches the Slider
/// only when the setter runs.
/// </summary>
public sealed class FillProgressSlider : ProgressSlider
{
	[SerializeField]
	private Slider slider = default;

	[Range(0f, 1f)]
	[SerializeField]
	private float fill = 0.75f;
	public float Fill
	{
		get => fill;
		set
		{
			fill = Mathf.Clamp01(value);
			slider.value = fill;
		}
	}
}

public class LevelProgressPanel : WooPanel
{
	[SerializeField]
	private ProgressSliderType progressSliderType = default;
	[SerializeField]
	private StageProgressSlider stageProgressSlider = default;
	[SerializeField]
	private FillProgressSlider fillProgressSlider = default;

	public enum ProgressSliderType
	{
		Stage,
		Fill
	}

	/// <summary>
	/// Both targets clamp the value to 0..1 in their setters.
	/// </summary>
	public void Fill(float value)
	{
		switch (progressSliderType)
		{
			case ProgressSliderType.Stage:
				stageProgressSlider.Fill = value;
				break;
			case ProgressSliderType.Fill:
				fillProgressSlider.Fill = value;
				break;
		}
	}

	private void FillFromLevelManager()
	{
		// Current progress divided by the level's requirement, e.g. 3 of 4 gives 0.75.
		Fill(Singleton<LevelManager>.Instance.GetCurrentProgress() / Singleton<LevelManager>.Instance.CurrentLevelProgressRequirement.RequiredProgress);
	}

	protected override void Awake()
	{
		switch (progressSliderType)
		{
			case ProgressSliderType.Stage:
				stageProgressSlider.gameObject.SetActive(true);
				fillProgressSlider.gameObject.SetActive(false);
				break;
			case ProgressSliderType.Fill:
				stageProgressSlider.gameObject.SetActive(false);
				fillProgressSlider.gameObject.SetActive(true);
				break;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Singleton<LevelManager>.Instance.OnProgressChange.AddListener(FillFromLevelManager);
		Singleton<LevelManager>.Instance.OnLevelChange.AddListener(FillFromLevelManager);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		// Skips unsubscribing when the manager instance no longer exists.
		if (Singleton<LevelManager>.Instance != null)
		{
			Singleton<LevelManager>.Instance.OnProgressChange.RemoveListener(FillFromLevelManager);
			Singleton<LevelManager>.Instance.OnLevelChange.RemoveListener(FillFromLevelManager);
		}
	}
}
