/*
 * Runs a build-unit integration test when testBuildUnit is set. At 6 s it clicks build, at 8 s it
 * clicks NEC, and at 11 s it clicks build again. At 30 s it asserts that at least one object
 * tagged Player exists. Update plays QuestFadeUI back every tenth frame while it is active.
 */
using UnityEngine;
using System.Collections;

public class SceneUITest : MonoBehaviour {

    public bool testBuildUnit;
    void Start()
    {
        if (testBuildUnit)
        { 
            Invoke("ClickBuildButton_U001", 6);
            Invoke("CheckBuildUnitSuccess", 30);
        }
    }

    public void CheckBuildUnitSuccess()
    {
        // Any active Player-tagged object passes, including ones this test did not build.
        GameObject[] units = GameObject.FindGameObjectsWithTag("Player");

        if (units.Length > 0)
            IntegrationTest.Assert(true, "Build Unit Success!");
        else
            IntegrationTest.Assert(false, "Build Unit Failed!");
    }

    public void ClickBuildButton_U001()
    {
        // GameObject.Find returns null if no active object has this name, and the GetComponent
        // call then throws.
        GameObject.Find("BuildButtonBG(Clone)").GetComponent<BuildButton>().OnClickBuild();
        StartCoroutine(ClickAgainByWait());
    }

    IEnumerator ClickAgainByWait()
    {
        yield return new WaitForSeconds(2);

        GameObject.Find("BuildButtonBG(Clone)").GetComponent<BuildButton>().OnClickNEC();
        yield return new WaitForSeconds(3);
        GameObject.Find("BuildButtonBG(Clone)").GetComponent<BuildButton>().OnClickBuild();

    }

    void Update()
    {
        if (Time.frameCount % 10 == 0)
        {
            if (QuestLogManager.instance.QuestFadeUI != null && QuestLogManager.instance.QuestFadeUI.gameObject.activeInHierarchy)
            {
                QuestLogManager.instance.QuestFadeUI.PlayAnimationBack();
            }
        }

    }
}
