/*
 * Runs the game rounds. Start creates four bowls; GameStart launches GameSequence, which
 * repeatedly fills the bowls with bean counts, waits for a bowl click, judges it and adjusts a try
 * counter that starts at 10. Bowl clicks, the timer's timeout and GameAbort only set fields that
 * the coroutine polls. When the loop ends, the outcome is shown and the callback given to
 * SetDelegate is invoked, so SetDelegate must be called before any game finishes.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameFieldController : MonoBehaviour
{
	public  ScoreManager       itsScoreManager;
	public  UiImageBar2        itsTryCountDisplay;
	public  GameObject         itsTimeOutDisp;
	public  GameObject         itsBowlPrefab;
	public  GameObject         itsBeanPrefab;

	/// <summary>
	/// Each row is ascending and sums to a multiple of 10 (1+2+7=10, 3+8+9=20); GameSequence relies
	/// on both properties.
	/// </summary>
	private static readonly (int, int, int)[] itsCountTable =
		new (int, int, int)[] {
		    (1, 2, 7),
			(1, 3, 6),
			(1, 4, 5),
			(2, 3, 5),
			(3, 8, 9),
			(4, 7, 9),
			(5, 6, 9),
			(5, 7, 8),
	};
	private static readonly int itsCountTableSize = itsCountTable.Length;

	private GameTimer itsTimer;

	private GameBowlController[] itsBowl = new GameBowlController[4];
	private RandomOrder          itsBowlOrder = new RandomOrder(4); 
	private GameObject           itsFieldGuard;

	private int  itsClickedBowl;
	private bool itsAbortFlag;

    private Action itsGameEndSignal;

	
	private void Awake()
	{
		itsTimer = GetComponent<GameTimer>();
		itsTimer.SetDelegate( TimeOut );

		itsFieldGuard = transform.Find("FieldGuard").gameObject;
	}


	private void Start()
	{
		Transform theTransform = transform;
		void MakeBowl(int theId, float posX, float posY)
		{
			GameObject bowl = Instantiate(itsBowlPrefab, new Vector3(posX, posY, 0.0f), Quaternion.identity, theTransform);
			bowl.name = "Bowl_" + theId.ToString();
			itsBowl[theId] = bowl.GetComponent<GameBowlController>();
			itsBowl[theId].Setup(theId, itsBeanPrefab, BowlClicked);
		}
		MakeBowl(0, -0.6f, -0.6f);
		MakeBowl(1,  0.6f, -0.6f);
		MakeBowl(2, -0.6f,  0.6f);
		MakeBowl(3,  0.6f,  0.6f);
	}


	public void GameStart()
	{
		itsAbortFlag = false;
		itsScoreManager.GameStarted();
		StartCoroutine("GameSequence");
	}
	private IEnumerator GameSequence()
	{
		int theTryCount = 10;
		int[] theBeanCount = new int[4];

		itsTimeOutDisp.SetActive(false);
		itsTryCountDisplay.SetValue(0);

		yield return new WaitForSeconds(0.2f);

		itsTryCountDisplay.SetValue(theTryCount);
		itsTimer.StartTimer();

		// A hit lowers the count and a miss raises it. The loop ends on a clear at 0, when the
		// count passes 15, or on abort.
		while ((0 < theTryCount) && (theTryCount <= 15))
		{
			(int theCount1, int theCount2, int theCount3) = itsCountTable[UnityEngine.Random.Range(0, itsCountTableSize)];
			// Range(1, 7) yields 1 to 6. The three bumps below skip past each table value in
			// ascending order, giving a value from 1 to 9 that differs from all three. For
			// example, row (1,4,5) with a draw of 4 becomes 5, then 6, then 7.
			int theCount4 = UnityEngine.Random.Range(1, 7);

			if (theCount1 <= theCount4) theCount4 += 1;
			if (theCount2 <= theCount4) theCount4 += 1;
			if (theCount3 <= theCount4) theCount4 += 1;

			itsBowlOrder.ShuffleOrder();
			theBeanCount[itsBowlOrder[0]] = theCount1;
			theBeanCount[itsBowlOrder[1]] = theCount2;
			theBeanCount[itsBowlOrder[2]] = theCount3;
			theBeanCount[itsBowlOrder[3]] = theCount4;

			itsBowl[0].ShowBeans(theBeanCount[0]);
			itsBowl[1].ShowBeans(theBeanCount[1]);
			itsBowl[2].ShowBeans(theBeanCount[2]);
			itsBowl[3].ShowBeans(theBeanCount[3]);

			// -1 means no click yet; BowlClicked overwrites it through each bowl's callback.
			itsClickedBowl = -1;
			itsFieldGuard.SetActive(false);
			yield return new WaitWhile( () => {return ((itsClickedBowl < 0) && (!itsAbortFlag));});
			if (itsAbortFlag) break;
			itsFieldGuard.SetActive(true);

			theBeanCount[itsClickedBowl] = 0;

			itsBowl[itsClickedBowl].ShowBeans(0);
			yield return new WaitForSeconds(0.1f);

			// Only emptying the bowl that holds the fourth count leaves a multiple of 10. The
			// three table counts already sum to one, so removing any of them leaves a remainder
			// equal to count4 minus that count, which is nonzero and lies between -8 and 8.
			if ((theBeanCount[0] + theBeanCount[1] + theBeanCount[2] + theBeanCount[3]) % 10 == 0)
			{
				AudioClipPlayer.PlayHit();
				theTryCount--;
			}
			else
			{
				AudioClipPlayer.PlayFail();
				itsBowl[itsClickedBowl].ShowFail();
				theTryCount++;

				// A miss adds an extra half second, matching the length of the bowl's fail
				// overlay.
				yield return new WaitForSeconds(0.5f);
			}
			yield return new WaitForSeconds(0.5f);

			itsTryCountDisplay.SetValue(theTryCount);
			itsBowl[0].ShowBeans(0);
			itsBowl[1].ShowBeans(0);
			itsBowl[2].ShowBeans(0);
			itsBowl[3].ShowBeans(0);
			yield return new WaitForSeconds(0.1f);
		}

		if (itsAbortFlag)
		{
			itsBowl[0].ShowBeans(0);
			itsBowl[1].ShowBeans(0);
			itsBowl[2].ShowBeans(0);
			itsBowl[3].ShowBeans(0);

			itsTimer.StopTimer();
			AudioClipPlayer.PlayTimeOut();

			itsTimeOutDisp.SetActive(true);
			itsTimer.HideTimer();
		}
		else
		{
			int theResult = itsTimer.StopTimer();

			yield return new WaitForSeconds(0.2f);

			// A nonzero count here means the tries passed 15. That outcome is shown the same way
			// as a timeout, and no score is recorded.
			if (theTryCount == 0)
			{
				AudioClipPlayer.PlayClear();

				itsScoreManager.GameEnded(theResult);
			}
			else
			{
				AudioClipPlayer.PlayTimeOut();

				itsTimeOutDisp.SetActive(true);
				itsTimer.HideTimer();
			}
		}
		yield return null;
		itsGameEndSignal();
	}

	private void BowlClicked(int theId)
	{
		itsClickedBowl = theId;
	}


	private void TimeOut()
	{
		itsAbortFlag = true;
	}


	public void GameAbort()
	{
		itsAbortFlag = true;
	}


	public void SetDelegate(Action theGameEndSignal)
	{
		itsGameEndSignal = theGameEndSignal;
	}
}
