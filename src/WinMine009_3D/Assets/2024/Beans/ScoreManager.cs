/*
 * Loads saved high scores into eight NumberDisplays at start. After each cleared game it offers
 * the timer result to HighScoreTable, refreshes the changed rows, saves, and positions a marker at
 * the new rank. Entries are stored as itsScoreOffset minus the score and are converted back the
 * same way for display.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	public NumberDisplay[] itsHighScoreDisplay = new NumberDisplay[8];
	public Transform       itsRecordPrevTransform;
	public GameObject      itsRecordUpMark;

	private HighScoreTable itsScoreTable = new HighScoreTable(8);

	private UserDataManager itsUserData;

	Vector3 itsRecordPrevBase;

	readonly int itsScoreOffset = 10922;
	readonly int itsBitWidth = 14;

	int  itsHighScoreCount;

	private void Start()
	{
		itsUserData = GetComponent<UserDataManager>();

		itsRecordPrevBase = itsRecordPrevTransform.localPosition;

		byte[] bin = itsUserData.ReadBytes();

		// Eight entries of 14 bits each pack into 14 bytes; data of any other length is ignored.
		if ((bin != null) && (bin.Length == (itsBitWidth * 8) / 8))
		{
			itsScoreTable.LoadByteArrey(bin, itsBitWidth);

			for (int loop=0; loop < 8; loop++)
			{
				int theScore = itsScoreTable[loop];
				if (0 < theScore)
				{
					itsHighScoreDisplay[loop].SetValue(itsScoreOffset - itsScoreTable[loop]);

					itsHighScoreDisplay[loop].transform.Find("Dot").gameObject.SetActive(true);
					// Holds one past the last filled row, so only rows beyond it get their Dot
					// switched on later.
					itsHighScoreCount = loop + 1;
				}
			}
		}
	}


	public void GameStarted()
	{
		itsRecordPrevTransform.gameObject.SetActive(false);
		itsRecordUpMark.SetActive(false);
	}
	public void GameEnded(int theScore)
	{
		if (itsScoreTable.TestScore(itsScoreOffset - theScore))
		{
			(int theUpScoreIndex, bool theDuplicateFlag) = itsScoreTable.GetUpdate();

			// When GetUpdate reports a duplicate, the displays and saved data are left alone, but
			// the marker is still shown.
			if (!theDuplicateFlag)
			{
				for (int loop=theUpScoreIndex; loop < 8; loop++)
				{
					int theScoreEntry = itsScoreTable[loop];
					if (0 < theScoreEntry)
					{
						itsHighScoreDisplay[loop].SetValue(itsScoreOffset - itsScoreTable[loop]);
						if (itsHighScoreCount <= loop)
						{
							itsHighScoreDisplay[loop].transform.Find("Dot").gameObject.SetActive(true);
							itsHighScoreCount = loop + 1;
						}
					}
				}

				itsUserData.WriteBytes(itsScoreTable.MakeByteArrey(itsBitWidth));
			}

			// Moves the marker down 30 units per rank; for example, rank 2 sits 60 below its base.
			itsRecordPrevTransform.localPosition = itsRecordPrevBase - new Vector3(0.0f, 30.0f * theUpScoreIndex, 0.0f);

			itsRecordPrevTransform.gameObject.SetActive(true);
			itsRecordUpMark.SetActive(true);
		}
	}
}
