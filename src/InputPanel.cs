/*
 * Turns pointer presses on the panel into input events. OnPointerDown records the start point and
 * turns tracking on. While tracking is on, PanelUpdate reports each frame's movement and position
 * and checks for swipes. OnPointerUp turns tracking off and fires a tap unless a swipe fired
 * during the press. Positions are screen pixels divided by Screen.dpi, and moves and swipes fire
 * only when PanelUpdate is called.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Belnolio.Panels;

public class InputPanel : WooPanel
{
	public InputEvent OnTap = new InputEvent();
	public InputEvent OnInputMovePosition = new InputEvent();
	public InputEvent OnInputMove = new InputEvent();
	public InputEvent OnInputStart = new InputEvent();
	public InputEvent OnInputEnd = new InputEvent();
	public UnityEvent OnSwipeLeft= new UnityEvent();
	public UnityEvent OnSwipeRight = new UnityEvent();
	public UnityEvent OnSwipeUp = new UnityEvent();
	public UnityEvent OnSwipeDown = new UnityEvent();

	/// <summary>
	/// Starts at -1, which matches no finger, so the first read falls back to the first touch.
	/// </summary>
	private int previousFingerId = -1;
	private Vector2 startingInputPosition;
	private Vector2 previousInputPosition;
	private bool isInputActive;
	private bool isSwipeDetected = false;

	/// <summary>
	/// Compared against dpi-scaled positions, so it is a tenth of a screen inch.
	/// </summary>
	private const float SWIPE_DISTANCE = .1f;

	public void PanelUpdate()
	{
		if (isInputActive)
		{
			Vector2 newInputPosition = GetCurrentInputWorldPosition();
			Vector2 inputMovement = newInputPosition - previousInputPosition;
			previousInputPosition = newInputPosition;

			OnInputMove.Invoke(inputMovement);
			OnInputMovePosition.Invoke(newInputPosition);

			CheckForSwipes();
		}
	}

	/// <summary>
	/// Offsets are measured from the press start, not from the last frame, so slow drags still
	/// count. Once one swipe has fired, later calls return early, but a single call can fire two
	/// events. For example, a start of (0,0) and a current position of (0.15,-0.12) fires both
	/// Right and Down.
	/// </summary>
	private void CheckForSwipes()
	{
		if (isSwipeDetected)
		{
			return;
		}

		if ((previousInputPosition.x - startingInputPosition.x) > SWIPE_DISTANCE)
		{
			isSwipeDetected = true;
			OnSwipeRight.Invoke();
		}

		if ((previousInputPosition.x - startingInputPosition.x) < -SWIPE_DISTANCE)
		{
			isSwipeDetected = true;
			OnSwipeLeft.Invoke();
		}

		if ((previousInputPosition.y - startingInputPosition.y) > SWIPE_DISTANCE)
		{
			isSwipeDetected = true;
			OnSwipeUp.Invoke();
		}

		if ((previousInputPosition.y - startingInputPosition.y) < -SWIPE_DISTANCE)
		{
			isSwipeDetected = true;
			OnSwipeDown.Invoke();
		}
	}

	private Vector2 GetCurrentInputScreenPosition()
	{
		Vector3 inputPosition = Input.mousePosition;

		// With touches present, the finger matching previousFingerId wins, otherwise the first
		// touch, and the finger read is remembered; with none, the mouse position is used.
		if (Input.touchCount > 0)
		{
			bool isPreviousFingerInput = Input.touches.Any(el => el.fingerId == previousFingerId);

			Touch touch = Input.touches[0];

			if (isPreviousFingerInput)
			{
				touch = Input.touches.First(el => el.fingerId == previousFingerId);
			}

			previousFingerId = touch.fingerId;

			inputPosition = touch.position;
		}

		return inputPosition;
	}

	private Vector2 GetCurrentInputWorldPosition()
	{
		// For example, a pixel position of (320,160) at 160 dpi becomes (2,1).
		return GetCurrentInputScreenPosition() / Screen.dpi;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);

		Vector2 inputPosition = GetCurrentInputWorldPosition();

		OnInputStart.Invoke(inputPosition);

		previousInputPosition = GetCurrentInputWorldPosition();
		// The start equals the first tracked position, so swipe offsets begin at zero.
		startingInputPosition = previousInputPosition;
		isInputActive = true;
		// Reset on every press so the swipe lock from the previous gesture does not suppress this
		// one.
		isSwipeDetected = false;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);

		isInputActive = false;

		Vector2 inputPosition = GetCurrentInputWorldPosition();

		OnInputEnd.Invoke(inputPosition);

		// A press that produced any swipe ends without a tap.
		if (!isSwipeDetected)
		{
			OnTap.Invoke(inputPosition);
		}
	}
}

/// <summary>
/// Concrete Vector2 event type, marked serializable so the public event fields above can be
/// serialized.
/// </summary>
[System.Serializable]
public class InputEvent : UnityEvent<Vector2>
{}
