/*
 * Shows the score and best score, updated from ScoreManager events while the panel is enabled, and
 * spawns floating text pop-ups from two prefabs under Content. A pop-up is either placed at a
 * world position projected through the main camera, or left where its prefab puts it. The
 * TextPopUp then animates and destroys itself. The shorter overloads fix the pop-up type, and the
 * parameterless ones also supply the default text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belnolio.Panels;

public class ScorePanel : WooPanel
{
	public enum TextPopUpType
	{
		Score,
		Perfect
	}

	public RectTransform Content;
	public TextMeshProUGUI ScoreText;
	public TextMeshProUGUI BestScoreText;
	public TextPopUp ScorePopupTextPrefab;
	public TextPopUp PerfectPopupTextPrefab;

	/// <summary>
	/// Chooses the prefab by type, then projects worldPosition to a pixel position with Camera.main
	/// and assigns it as the pop-up's RectTransform position.
	/// </summary>
	private TextPopUp InstantiatePopUp(Vector3 worldPosition, TextPopUpType textPopUpType)
	{
		TextPopUp textPopUp = null;
		switch (textPopUpType)
		{
			case TextPopUpType.Score:
				textPopUp = Instantiate(ScorePopupTextPrefab, Content);
				break;
			case TextPopUpType.Perfect:
				textPopUp = Instantiate(PerfectPopupTextPrefab, Content);
				break;
		}
		textPopUp.GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(worldPosition);
		return textPopUp;
	}

	/// <summary>
	/// The colour is applied before the animation starts, so the fade begins from it.
	/// </summary>
	public TextPopUp ShowTextPopUpAtWorldPosition(Vector3 worldPosition, TextPopUpType textPopUpType, string text, Color color)
	{
		TextPopUp textPopUp = InstantiatePopUp(worldPosition, textPopUpType);
		textPopUp.ShowPopup(text, color);
		return textPopUp;
	}

	public TextPopUp ShowTextPopUpAtWorldPosition(Vector3 worldPosition, TextPopUpType textPopUpType, string text)
	{
		TextPopUp textPopUp = InstantiatePopUp(worldPosition, textPopUpType);
		textPopUp.ShowPopup(text);
		return textPopUp;
	}

	/// <summary>
	/// Uses the same prefab choice as InstantiatePopUp but skips positioning, so the pop-up keeps
	/// the prefab's placement inside Content.
	/// </summary>
	public TextPopUp ShowTextPopUp(TextPopUpType textPopUpType, string text)
	{
		TextPopUp textPopUp = null;
		switch (textPopUpType)
		{
			case TextPopUpType.Score:
				textPopUp = Instantiate(ScorePopupTextPrefab, Content);
				break;
			case TextPopUpType.Perfect:
				textPopUp = Instantiate(PerfectPopupTextPrefab, Content);
				break;
		}
		textPopUp.ShowPopup(text);
		return textPopUp;
	}

	public TextPopUp ShowTextPopUpPerfectAtWorldPosition(Vector3 worldPosition, string text)
	{
		return ShowTextPopUpAtWorldPosition(worldPosition, TextPopUpType.Perfect, text);
	}

	public TextPopUp ShowTextPopUpScoreAtWorldPosition(Vector3 worldPosition, string text)
	{
		return ShowTextPopUpAtWorldPosition(worldPosition, TextPopUpType.Score, text);
	}

	public TextPopUp ShowTextPopUpPerfect(string text)
	{
		return ShowTextPopUp(TextPopUpType.Perfect, text);
	}

	public TextPopUp ShowTextPopUpScore(string text)
	{
		return ShowTextPopUp(TextPopUpType.Score, text);
	}

	/// <summary>
	/// These two use fixed texts, "Perfect" and "+1", and discard the created pop-up.
	/// </summary>
	public void ShowTextPopUpPerfect()
	{
		ShowTextPopUp(TextPopUpType.Perfect, "Perfect");
	}

	public void ShowTextPopUpScore()
	{
		ShowTextPopUp(TextPopUpType.Score, "+1");
	}

	/// <summary>
	/// Both handlers write the number as plain text with no formatting.
	/// </summary>
	private void OnScoreChange(int score)
	{
		ScoreText.text = score.ToString();
	}

	private void OnBestScoreChange(int bestScore)
	{
		BestScoreText.text = bestScore.ToString();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Singleton<ScoreManager>.Instance.OnScoreChange.AddListener(OnScoreChange);
		Singleton<ScoreManager>.Instance.OnBestScoreChange.AddListener(OnBestScoreChange);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Skips unsubscribing when the manager instance no longer exists.
		if(Singleton<ScoreManager>.Instance != null)
		{
			Singleton<ScoreManager>.Instance.OnScoreChange.RemoveListener(OnScoreChange);
			Singleton<ScoreManager>.Instance.OnBestScoreChange.RemoveListener(OnBestScoreChange);
		}
	}
}
