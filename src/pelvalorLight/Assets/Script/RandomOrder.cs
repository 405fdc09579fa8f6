/*
 * Keeps a permutation of 0..length-1 and its inverse, so this[i] maps a position to an item and
 * Invert maps it back; both start as the identity.
 */
using UnityEngine;
using System;

public class RandomOrder {

  int[] itsOrderTable;
  int[] itsInvertTable;
  int itsLength;

  public RandomOrder(int theLength) {
    itsLength      = theLength;
    itsOrderTable  = new int[theLength];
    itsInvertTable = new int[theLength];
    for (int i = 0; i < theLength; i++) {
      itsOrderTable[i]  = i;
      itsInvertTable[i] = i;
    }
  }

  public int this[int theIndex] {
    get { return itsOrderTable[theIndex]; }
  }

  public int Invert (int theIndex) {
    return itsInvertTable[theIndex];
  }

  public void ShuffleOrder() {
    int n, w;
    for (int i = 0; i < itsLength; i ++) {
      // Range excludes its top, and the bump skips i, so each position swaps with a different one
      // when length is over 1, e.g. length 3, i 1: 0 stays 0 and 1 becomes 2.
      n = UnityEngine.Random.Range(0, itsLength-1);
      if (i <= n && 1 < itsLength) {
        n++;
      }
      w = itsOrderTable[i];
      itsOrderTable[i] = itsOrderTable[n];
      itsOrderTable[n] = w;
    }
    for (int i = 0; i < itsLength; i ++) {
      itsInvertTable[itsOrderTable[i]] = i;
    }
  }
}
