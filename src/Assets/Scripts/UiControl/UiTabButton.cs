/*
 * Keeps exactly one tab selected: its button is made non-interactable, the others interactable.
 * Awake takes the starting tab, and SetDelegate reports it straight away. TabClick reports each
 * change through the stored callback, so SetDelegate must run before a tab change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UiTabButton : MonoBehaviour {
	public UiButtonSwitcher[] itsTabButton;
	public int itsInitTab;

	private int itsCurrentTab;
	private int itsTabCount;
	private Action<int> itsSelectSignal;


	void Awake() {
		itsTabCount = itsTabButton.Length;
		itsCurrentTab = itsInitTab;
	}

	void Start() {
		for (int i = 0; i < itsTabCount; ++i) {
			itsTabButton[i].SetInteractable( (i == itsCurrentTab) ? false : true);
		}
	}

	public void TabClick(int theTab) {
		// Only changing between different tabs.
		if (theTab != itsCurrentTab) {
			// Set current button On, and new button Off.
			itsTabButton[itsCurrentTab].SetInteractable(true);
			itsTabButton[theTab].SetInteractable(false);
			itsCurrentTab = theTab;
			// Runs only after the button states and itsCurrentTab are updated, so the callback
			// sees the new tab.
			itsSelectSignal(itsCurrentTab);
		}
	}

	public void  SetDelegate(Action<int> theSelectSignal) {
		itsSelectSignal = theSelectSignal;
		//InvokeしてInitialTabを通知。
		itsSelectSignal(itsCurrentTab);
	}
}
