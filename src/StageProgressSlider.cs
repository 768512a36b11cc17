/*
 * Shows progress as a row of indicator images, one per unit of the level's required progress.
 * Filled indicators are drawn at a higher alpha than unfilled ones. Initialize rebuilds the row
 * from LevelManager, and setting Fill recalculates how many indicators count as filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class StageProgressSlider : ProgressSlider
{
	private List<Image> indicators = new List<Image>(8);

	/// <summary>
	/// Alphas are set as 0..255 and divided by 255 when applied, e.g. 128 becomes about 0.502.
	/// </summary>
	[Range(0, 255)]
	[SerializeField]
	private int indicatorAlhpaMin = 128;
	[Range(0, 255)]
	[SerializeField]
	private int indicatorAlhpaMax = 192;
	[SerializeField]
	private Transform indicatorsContainer = default;
	[SerializeField]
	private Image indicatorPrefab = default;
	[Range(0f, 1f)]
	[SerializeField]
	private float fill = 0.75f;
	public float Fill
	{
		get => fill; set
		{
			fill = Mathf.Clamp01(value);
			CorrectFilling();
		}
	}

	private void SetIndicatorAlpha(int index, float alpha)
	{
		Color newColor = indicators[index].color;
		newColor.a = alpha;
		indicators[index].color = newColor;
	}

	public void CorrectFilling()
	{
		// The extra 0.01 absorbs float error; with 3 indicators and a fill of 2/3, 3 × 0.6767 ≈
		// 2.03 gives 2 filled, where a slightly low product could truncate to 1.
		int currentIndicatorsFilled = (int)(indicators.Count * (fill + 0.01f));
		for (int i = 0; i < currentIndicatorsFilled; i++)
		{
			SetIndicatorAlpha(i, indicatorAlhpaMax / 255f);
		}
		for (int i = currentIndicatorsFilled; i < indicators.Count; i++)
		{
			SetIndicatorAlpha(i, indicatorAlhpaMin / 255f);
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		// Every existing child is removed, including indicators created by earlier calls.
		for (int i = indicatorsContainer.childCount - 1; i >= 0; i--)
		{
			Destroy(indicatorsContainer.GetChild(i).gameObject);
		}
		indicators.Clear();
		// A fractional requirement is truncated, e.g. 4.7 gives 4 indicators.
		int indicatorsCount = (int)Singleton<LevelManager>.Instance.CurrentLevelProgressRequirement.RequiredProgress;
		for (int i = 0; i < indicatorsCount; i++)
		{
			indicators.Add(Instantiate(indicatorPrefab, indicatorsContainer));
		}
		// New indicators all start unfilled; Fill must be set again to show progress.
		for (int i = 0; i < indicators.Count; i++)
		{
			SetIndicatorAlpha(i, indicatorAlhpaMin / 255f);
		}
	}
}
