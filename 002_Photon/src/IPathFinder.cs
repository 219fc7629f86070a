/*
 * Declares Find, which returns a list of ints for a from and a to index.
 */
using System.Collections.Generic;

using UnityEngine;

internal interface IPathFinder {
    List<int> Find(int fromIndex, int toIndex);
}
