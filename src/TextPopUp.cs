/*
 * Floating text that, once ShowPopup is called, uses DOTween to move up by UpDistance, fade out
 * and punch its scale over Duration. It destroys its GameObject when the fade completes.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextPopUp : MonoBehaviour
{
	private TextMeshProUGUI textField;
	[SerializeField]
	private Settings settings;

	[System.Serializable]
	public class Settings
	{
		public float UpDistance = .5f, PunchScale = .5f, Duration = 1f;
	}
	
	public void ShowPopup(string text)
	{
		textField.text = text;
		Vector3 newPosition = transform.localPosition;
		newPosition.y += settings.UpDistance;
		transform.GetComponent<RectTransform>().DOLocalMove(newPosition, settings.Duration);
		textField.DOFade(0, settings.Duration).OnComplete(() => Destroy(gameObject));
		textField.transform.DOPunchScale(Vector3.one * settings.PunchScale, settings.Duration);
	}

	/// <summary>
	/// The colour is set before ShowPopup so the fade starts from it.
	/// </summary>
	public void ShowPopup(string text, Color color)
	{
		textField.color = color;
		ShowPopup(text);
	}

	private void Awake()
	{
		// ShowPopup relies on this cached field, so it needs Awake to have run first.
		textField = GetComponent<TextMeshProUGUI>();
	}
}
