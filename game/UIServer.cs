/*
 * Shows a list of server rooms, lets the player join one, and reacts to the join result. While the
 * component is enabled it subscribes to the network join event and polls the room list every 5
 * seconds, starting after 0.5 seconds. When the refresh answers with code 1051, serverListShow
 * syncs the on-screen rows with the room data. Clicking a row calls itemCallback, which opens the
 * shared prompt dialog and sends the join request. ServerCallback and OnListeningJoin then update
 * that same dialog or move on to the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class UIServer : MonoBehaviour {

    /// <summary>
    /// Row i always shows room index i returned by getRoomData, so rows are reused by position
    /// instead of being rebuilt on each refresh.
    /// </summary>
    private List<ItemBasis> serveritems = new List<ItemBasis>();

    public Transform serverListGroup;
    public ItemBasis serverListItem;

    public void refreshServer() {
        yahooNetwork.instance.RefreshServer("ServerRoom", new Callback(refreshRoomCallBack));
    }

    public void refreshRoomCallBack(string key, int value) {
        switch (value) {
            case 1051:
                serverListShow();
                break;
            default:
                break;
        }
    }
    public void serverListShow() {
        string roomId, roomName ;
        int userCount;
        ItemBasis item;
        int length = 0;

        // The loop asks for room index 0, 1, 2 and so on, and stops at the first index for which
        // getRoomData returns false.
        while(yahooNetwork.instance.getRoomData(out roomId, out roomName, out userCount, length)) {
            // Existing rows are updated and only missing rows are created; with 3 rows and 5
            // rooms, rows 0 to 2 get new data and rows 3 and 4 are created.
            if (serveritems.Count <= length) {
                serveritems.Add(createItem(serverListItem, serverListGroup, roomId, roomName, userCount, 0, null));
            } else {
                item = serveritems[length];
                item.setAttribute(roomId, roomName, userCount, 0, null);
            }
            length++;
        }

        // Rows beyond the room count are removed from the end so that RemoveAt never shifts an
        // index still to be visited; with 5 rows and 2 rooms, indexes 4, 3 and 2 are destroyed.
        if (serveritems.Count >= length) {
            for (int i = serveritems.Count - 1; i >= length; i--) {
                ItemBasis removedItem = serveritems[i];
                serveritems.RemoveAt(i);
                Destroy(removedItem.gameObject);
            }
        }
    }

    /// <summary>
    /// Every row is wired to itemCallback. Local position and scale are reset after SetParent
    /// because SetParent keeps the world position by default.
    /// </summary>
    public ItemBasis createItem(ItemBasis listItem, Transform Group, string key, string name, int number, int maxNumber, string Describe) {
        ItemBasis item = Instantiate<ItemBasis>(listItem, Vector3.zero, Quaternion.identity);
        item.gameObject.transform.SetParent(Group);
        item.gameObject.transform.localPosition = Vector3.zero;
        item.gameObject.transform.localScale = Vector3.one;
        item.GetComponent<ItemBasis>().setInitialize(key, name, number, maxNumber, Describe, new CallBack(itemCallback));
        return item;
    }

    /// <summary>
    ///  Item列表的回调
    /// </summary>
    /// <param name="key"></param>
    /// <param name="roomName">房间名称</param>
    public void itemCallback(string key, object[] roomName) {

        // The waiting prompt appears before the join request is sent. The room name is read from
        // the first callback argument and becomes null if that argument is not a string.
        string title = multiLanguageText.instance.Get("TITLE_SERVER");
        string prompt1 = multiLanguageText.instance.Get("PROMPT_NEW_GAME1");
        UImanage.instance.CreateOrLoadDialog(title, prompt1, true, false);
        
        yahooNetwork.instance.joinServer(key,roomName[0] as string, new Callback(ServerCallback));
    }

    /// <summary>
    /// Codes 1009 and 1010 both reuse the single shared dialog. 1010 shows the callback key as the
    /// body with a button and no loading indicator; other codes are ignored.
    /// </summary>
    public void ServerCallback(string key, int value) {
        switch (value) {
            case 1009:
                string title;
                string prompt2;
                title = multiLanguageText.instance.Get("TITLE_SERVER");
                prompt2 = multiLanguageText.instance.Get("PROMPT_NEW_GAME2");
                UImanage.instance.CreateOrLoadDialog(title, prompt2, true, false);
                break;
            case 1010:
                string errorTitle;
                errorTitle = multiLanguageText.instance.Get("PROMPT_SERVER1");
                UImanage.instance.CreateOrLoadDialog( errorTitle,key, false, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// On code 1006 the client is copied into YaHooNetworkManager before anything else. If chapter
    /// CH000 is complete, the player goes to the player center. Otherwise the chapter data is
    /// loaded, and only an "OK" result switches to the single-player tutorial scene CH000XA. Code
    /// 1016 shows the key in an error dialog; other codes are ignored.
    /// </summary>
    public void OnListeningJoin(string key, int value) {
        switch (value) {
            case 1006:

                YaHooNetworkManager.instance.MyClient = yahooNetwork.instance.myClient;

                if (TaskDataManage.instance.isComplete("CH000")) {
                    UImanage.instance.hideDialog();
                    mainMenuManage.instance.JumpToPlayerCenter();
                }
                else
                {
                    TaskDataManage.instance.loadChapterData("CH000", new CallBackSingle(callback =>
                    {
                        if (callback == "OK")
                        {
							UImanage.instance.hideDialog();
							GameNetworkType.instance.gameType = GameNetworkType.GNType.Type_Single;
							TaskDataManage.instance.Mission = "CH000XA";
							SceneManagement.temp.SceneChange("CH000XA");
							Debug.Log("跳转场景，进入教程关卡 : CH000XA");
						} else
							Debug.Log("任务数据木有找到!!!");

					}));
                }
                break;
            case 1016:
                string title = multiLanguageText.instance.Get("PROMPT_SERVER1");
                UImanage.instance.CreateOrLoadDialog(title,key, true, true);
                break;
        }
    }


    /// <summary>
    /// OnEnable and OnDisable pair the event subscription with the polling, so a disabled panel
    /// neither refreshes nor handles joins. InvokeRepeating finds refreshServer by its name string,
    /// so renaming the method also means changing these strings.
    /// </summary>
    public void OnEnable() {
        yahooNetwork.instance.ListeningJoin += OnListeningJoin;
        InvokeRepeating("refreshServer", 0.5f, 5.0f);
    }
    public void OnDisable() {
        yahooNetwork.instance.ListeningJoin -= OnListeningJoin;
        CancelInvoke("refreshServer");
    }
}
