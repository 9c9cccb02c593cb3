/*
 * Exposes a serialized list of integers in the inspector and has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestGrab : MonoBehaviour {

    public List<int> list;

}
