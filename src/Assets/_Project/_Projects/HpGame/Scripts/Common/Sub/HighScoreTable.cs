/*
 * Keeps a fixed number of scores sorted from highest to lowest, with 0 in empty slots. It can pack
 * the scores into a bit array of fixed-width entries and unpack them again.
 */
using UnityEngine;

public class HighScoreTable
{
    int[] itsTable;
    int itsLength;
    bool itsUpdateFlag;
    bool itsDuplicateFlag;

    int itsUpdateIndex = -1;

    public HighScoreTable(int theLength)
    {
        itsLength = theLength;
        itsTable = new int[theLength];
    }

    public int this[int theIndex]
    {
        get
        {
            return itsTable[theIndex];
        }
    }

    /// <summary>
    /// Finds the first slot whose record is not above the value. With [90,70,50], a score of 80
    /// gives index 1 and the table becomes [90,80,70]. A score of 70 marks a duplicate and changes
    /// nothing, and a score of 40 returns false with index -1.
    /// </summary>
    public bool TestScore(int theValue)
    {
        itsUpdateIndex = -1;

        itsUpdateFlag = false;
        itsDuplicateFlag = false;

        for (int i = 0; i < itsLength; i++)
        {
            if (itsTable[i] <= theValue)
            {
                itsUpdateIndex = i;
                itsUpdateFlag = true;
                itsDuplicateFlag = itsTable[i] == theValue;
                break;
            }
        }

        if (itsUpdateFlag && (!itsDuplicateFlag))
        {
            // Entries from the slot downward move one place lower, and the last one drops off.
            if (itsUpdateIndex < (itsLength - 1))
            {
                for (int i = itsLength - 1; itsUpdateIndex < i; i--)
                {
                    itsTable[i] = itsTable[i - 1];
                }
            }

            itsTable[itsUpdateIndex] = theValue;
        }

        return itsUpdateFlag;
    }

    /// <summary>
    /// Reports the slot and the duplicate flag from the most recent TestScore.
    /// </summary>
    public (int, bool) GetUpdate()
    {
        return (itsUpdateIndex, itsDuplicateFlag);
    }

    public int GetRecord(int theIndex)
    {
        return itsTable[theIndex];
    }

    public void ClearTable()
    {
        for (int i = 0; i < itsLength; i++)
        {
            itsTable[i] = 0;
        }
    }

    public void LoadByteArrey(byte[] theByteArrey, int theUnitLength)
    {
        if(theByteArrey == null)
        {
            ClearTable();
            return;
        }
        
        // This is the number of whole entries the bytes hold; a unit length of 0 throws on this
        // division.
        int tableLength = (theByteArrey.Length * 8) / theUnitLength;

        for (int i = 0; i < itsLength; i++)
        {
            if(i < tableLength)
            {
                itsTable[i] = BitArreyUtil.GetInt(theByteArrey, i * theUnitLength, theUnitLength);

                // An entry that is not strictly below the one before it is zeroed to keep the
                // order. After a zeroed slot, any non-negative value is zeroed too.
                if ((0 < i) && (itsTable[i - 1] <= itsTable[i]))
                {
                    itsTable[i] = 0;
                }
            }
            else
            {
                itsTable[i] = 0;
            }
        }
    }

    public byte[] MakeByteArrey(int theUnitLength)
    {
        // Rounds the bit count up to whole bytes: 5 entries of 10 bits make 50 bits, which need 7
        // bytes.
        byte[] result = new byte[(itsLength * theUnitLength + 7) / 8];

        for (int i = 0; i < itsLength; i++)
        {
            BitArreyUtil.SetInt(result, i * theUnitLength, theUnitLength, itsTable[i]);
        }

        return result;
    }
}
