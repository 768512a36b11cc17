/*
 * Base for progress sliders that label the current and next level numbers from LevelManager.
 * Labels are set once at Start and again on each level change while enabled, and subclasses extend
 * Initialize to rebuild their own display.
 */
using UnityEngine;
using TMPro;

public abstract class ProgressSlider : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI currentLevelIndicator = default;
	[SerializeField]
	private TextMeshProUGUI nextLevelIndicator = default;

	public virtual void Initialize()
	{
		currentLevelIndicator.text = Singleton<LevelManager>.Instance.Level.ToString();
		// The next level is shown as Level + 1, e.g. 4 gives 5.
		nextLevelIndicator.text = (Singleton<LevelManager>.Instance.Level + 1).ToString();
	}

	protected virtual void Start()
	{
		Initialize();
	}

	protected virtual void OnEnable()
	{
		Singleton<LevelManager>.Instance.OnLevelChange.AddListener(Initialize);
	}

	protected virtual void OnDisable()
	{
		if (Singleton<LevelManager>.Instance != null)
		{
			Singleton<LevelManager>.Instance.OnLevelChange.RemoveListener(Initialize);
		}
	}
}
