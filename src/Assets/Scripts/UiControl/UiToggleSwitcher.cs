/*
 * Ties a Toggle's interactable state to a cursor type stored on a MouseClickReceiver. Setup finds
 * the Toggle on this object and the receiver either on this object or on its child named
 * "Background". Each setter runs Setup first if it has not run yet, so calls made before Awake
 * still work.
 */
using UnityEngine;
using UnityEngine.UI;


public class UiToggleSwitcher : MonoBehaviour {
	public int itsOnCursor;
	public int itsOffCursor;

	private Toggle itsToggle;
	private MouseClickReceiver	itsMouseClickReceiver;

	void Awake() {
		if (itsToggle == null) {
			Setup();
			if (itsMouseClickReceiver != null) {
				// The cursor starts out matching the Toggle's interactable setting from the
				// inspector.
				itsMouseClickReceiver.itsTargetType = (itsToggle.interactable == true) ? itsOnCursor : itsOffCursor;
			}
		}
	}

	public void SetInteractable(bool theValue) {
		if (itsToggle == null) {
			Setup();
		}
		itsToggle.interactable = theValue;
		if (itsMouseClickReceiver != null) {
			itsMouseClickReceiver.itsTargetType = (theValue == true) ? itsOnCursor : itsOffCursor;
		}
	}

	public void SetIsOn(bool theValue) {
		if (itsToggle == null) {
			Setup();
		}
		// Changes isOn without firing the Toggle's onValueChanged listeners.
		itsToggle.SetIsOnWithoutNotify(theValue);
	}

	/// <summary>
	/// Unlike the setters, this does not call Setup, so Awake or a setter must have run first.
	/// </summary>
	public bool RefIsOn() {
		return itsToggle.isOn;
	}

	public void Setup() {
		itsToggle = GetComponent<Toggle>();
		itsMouseClickReceiver = transform.GetComponent<MouseClickReceiver>();
		if (itsMouseClickReceiver == null) {
			itsMouseClickReceiver = transform.Find("Background").GetComponent<MouseClickReceiver>();
		}
	}
}
