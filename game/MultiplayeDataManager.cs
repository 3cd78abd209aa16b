using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class MultiplayeDataManager : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
