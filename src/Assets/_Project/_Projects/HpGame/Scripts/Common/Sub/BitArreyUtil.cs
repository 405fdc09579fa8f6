/*
 * Reads and writes single bits and fixed-width unsigned integers packed into a byte array, where
 * bit position 0 is the lowest bit of byte 0. Integers are stored most significant bit first
 * across consecutive positions, so GetInt reads back what SetInt wrote at the same position and
 * length.
 */
using UnityEngine;


public static class BitArreyUtil
{
    /// <summary>
    /// Indexed by the bit offset within a byte; SetBit ORs with this table to set a bit and GetBit
    /// masks with it.
    /// </summary>
    static readonly byte[] itsBitTableP = new byte[]
    {
        0b00000001,
        0b00000010,
        0b00000100,
        0b00001000,
        0b00010000,
        0b00100000,
        0b01000000,
        0b10000000,
    };

    /// <summary>
    /// SetBit ANDs with this table to clear the bit at the same offset.
    /// </summary>
    static readonly byte[] itsBitTableN = new byte[]
    {
        0b11111110,
        0b11111101,
        0b11111011,
        0b11110111,
        0b11101111,
        0b11011111,
        0b10111111,
        0b01111111,
    };

    public static void SetBit(byte[] theByteArrey, int thePosition, bool theValue)
    {
        int index = thePosition / 8;
        int sub = thePosition % 8;

        // Positions past the end of the array are ignored: writes do nothing and reads return
        // false.
        if (index < theByteArrey.Length)
        {
            if (theValue)
            {
                theByteArrey[index] |= itsBitTableP[sub];
            }
            else
            {
                theByteArrey[index] &= itsBitTableN[sub];
            }
        }
    }

    public static bool GetBit(byte[] theByteArrey, int thePosition)
    {
        bool result = false;

        int index = thePosition / 8;
        int sub = thePosition % 8;

        if (index < theByteArrey.Length)
        {
            result = 0 < (theByteArrey[index] & itsBitTableP[sub]);
        }

        return result;
    }

    public static void SetInt(byte[] theByteArrey, int thePosition, int theLength, int theValue)
    {
        // Writes from the last bit backwards, taking the lowest bit of the value each step. For
        // position 3, length 4 and value 6, bits 6, 5, 4 and 3 get 0, 1, 1 and 0. Higher bits of
        // the value are dropped.
        int position = thePosition + theLength - 1;
        int val = theValue;

        for (int i = 0; i < theLength; i++)
        {
            SetBit(theByteArrey, position - i, (0 < val % 2));
            val /= 2;
        }
    }

    public static int GetInt(byte[] theByteArrey, int thePosition, int theLength)
    {
        int result = 0;

        for (int i = 0; i < theLength; i++)
        {
            // Shifts left and then adds each bit, so the first position is the most significant;
            // lengths above 31 overflow int.
            result *= 2;

            if (GetBit(theByteArrey, thePosition + i))
            {
                result++;
            }
        }

        return result;
    }
}
