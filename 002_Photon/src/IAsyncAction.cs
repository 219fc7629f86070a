/*
 * Declares an enumerable action that carries a tag and a Callback method.
 */
using System.Collections.Generic;

using UnityEngine;

public interface IAsyncAction : System.Collections.IEnumerable {
    void Callback();
    string tag { get; }
}
