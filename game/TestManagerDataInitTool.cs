/*
 * In Awake, copies isSetDefaultUI into the sibling ManagerNetwork's IsSetupDefaultUI.
 */
using UnityEngine;

public class TestManagerDataInitTool : MonoBehaviour {

    public bool isSetDefaultUI;

    void Awake()
    {
        GetComponent<ManagerNetwork>().IsSetupDefaultUI = isSetDefaultUI;  
    }
}
