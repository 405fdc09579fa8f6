/*
 * Keeps a game clock in tenths of a second from Time.time and shows it on a NumberDisplay with a
 * dot that appears together with the digits. StartTimer resets and hides the readout, and Update
 * reveals it only once a full second has passed. StopTimer freezes and returns the count, and
 * SetDelegate must supply the time-out callback before the count reaches 9000.
 */
using UnityEngine;
using System;

public class GameTimer : MonoBehaviour
{
	public NumberDisplay itsTimerDisplay ;
	public GameObject    itsTimerDot;

	float itsStartTime;
	int   itsTimeCount;
	bool  itsActiveFlag;
	bool  itsStartFlag;

	Action itsTimeOutSignal;

	void Update()
	{
		if (itsActiveFlag)
		{
			// Tenths elapsed since StartTimer, e.g. 3.47 s gives 34; the display only changes when
			// this whole number grows.
			int swTime = Mathf.FloorToInt((Time.time - itsStartTime) * 10.0f);
			if (itsTimeCount < swTime)
			{
				itsTimeCount = swTime;
				if (itsStartFlag)
				{
					// The first shown value is 10 or more, so a sub-second game keeps the readout
					// blank.
					if (10 <= itsTimeCount)
					{
						itsTimerDot.SetActive(true);
						itsTimerDisplay.SetValue(itsTimeCount);
						itsStartFlag = false;
					}
				}
				else
				{
					itsTimerDisplay.SetValue(itsTimeCount);
					if (itsTimeCount == 9000)
					{
						itsTimeOutSignal();
					}
				}
			}
		}
	}

	public void StartTimer()
	{
		itsStartTime = Time.time;
		itsTimeCount = 0;
		itsActiveFlag = true;
		itsStartFlag = true;
		HideTimer();
	}
	public int StopTimer()
	{
		itsActiveFlag = false;
		return itsTimeCount;
	}
	public void HideTimer()
	{
		itsTimerDisplay.ResetValue();
		itsTimerDot.SetActive(false);
	}
	public void SetDelegate(Action theTimeOutSignal)
	{
		itsTimeOutSignal = theTimeOutSignal;
	}
}
