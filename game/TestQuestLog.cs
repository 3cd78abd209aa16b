/*
 * Provides test hooks for guides and quests. StartGuide maps index 0 to 4 to a guide ID, and any
 * other index does nothing. AddProgress and SetQuestActive pass an ID to QuestLogManager.
 * ChangeSence sets single mode and mission CH0, then loads scene CH0.
 */
using UnityEngine;
public class TestQuestLog : MonoBehaviour {

    public void StartGuide(int index)
    {
        switch(index)
        {
            case 0:GuideManager.instance.StartGuideByID("UnitUnlock");break;

            case 1: GuideManager.instance.StartGuideByID("SellUnlock"); break;

            case 2: GuideManager.instance.StartGuideByID("EquipmentUnit"); break;

            case 3: GuideManager.instance.StartGuideByID("UnitAttributeLevelUp"); break;

            case 4: GuideManager.instance.StartGuideByID("DeleteEquipmentUnit"); break;
        }
    }

    public void AddProgress(string ID)
    {
        QuestLogManager.instance.AddQuestProgress(ID);
    }

    public void SetQuestActive(string ID)
    {
        QuestLogManager.instance.SetupQuest(ID);
    }

    public void ChangeSence()
    {
        GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Single;
        // The mission is set before LoadLevel, so the new scene sees CH0.
        TaskDataManage.instance.Mission = "CH0";
        Application.LoadLevel("CH0");
    }
}
