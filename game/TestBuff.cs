/*
 * Holds an empty TestBuffButton method, so calling it has no effect.
 */
using UnityEngine;

public class TestBuff : MonoBehaviour {

    public void TestBuffButton()
    {
    }
}
