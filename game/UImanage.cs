/*
 * Manages one shared prompt panel and an online-player list panel for the UI, reached through the
 * static instance. The prompt has three modes: simple, callback and progress. hintDialogType
 * remembers the last mode used. Repeating that mode only rewrites the existing panel, while
 * switching modes goes through the private CreateOrLoadDialog, which restores and re-sorts the
 * panel. setCanvas must run before the first prompt so the panel has a parent. The online list
 * needs initOnline before setOnlineParent; showOnlineState then syncs one row per entry in
 * userName.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UImanage : MonoBehaviour {

    private UImanage() { }
    public static readonly UImanage instance = new UImanage();


    private GameObject myCanvas;    //UICanvas
    private GameObject hintDialog;   //提示对话框
    /// <summary>
    /// Starts as NullType so the first public dialog call always takes the restore path.
    /// </summary>
    private DialogType hintDialogType = DialogType.NullType;

    /// <summary>
    /// Maps user id to display name; rows follow this dictionary's enumeration order.
    /// </summary>
    public Dictionary<string, string> userName = new Dictionary<string, string>();
    private GameObject _OnlinePrefab;   //在线玩家的预置
    private GameObject _OnlineGroup;  //在线玩家列表
    private GameObject _OnlineParent;   //在线玩家面板
    /// <summary>
    /// Rows by position, matching the order in which userName is enumerated.
    /// </summary>
    private List<PersonnelItem> _PItem = new List<PersonnelItem>();
    private Callback _invite;          //在线玩家列表的回调
    private bool _isShowButton;

    public void setCanvas(GameObject canvas) {
        myCanvas = canvas;
    }

    /// <summary>
    /// Loads the PromptPanel prefab only once and parents it under myCanvas, then reuses it on
    /// later calls. restore clears what the previous mode left behind. Sorting order 7 draws the
    /// panel above canvases with a lower order.
    /// </summary>
    private GameObject CreateOrLoadDialog() {

        if (hintDialog == null) {
            hintDialog = AddChild(myCanvas, Resources.Load("models/UI/PromptPanel") as GameObject);
        }
        hintDialog.GetComponent<Prompt>().restore();
        hintDialog.GetComponent<Canvas>().overrideSorting = true;
        hintDialog.GetComponent<Canvas>().sortingOrder = 7;
        hintDialog.SetActive(true);
        return hintDialog;
    }

    /// <summary>
    /// 创建或取得提示面板实例 （简单类型）
    /// </summary>
    /// <param name="dialogTitle">面板标题</param>
    /// <param name="dialogBody">面板内容</param>
    /// <param name="isShowLoading">是否轮询</param>
    /// <param name="isShowButton">是否显示按钮</param>
    /// <returns></returns>
    public GameObject CreateOrLoadDialog(string dialogTitle, string dialogBody, bool isShowLoading, bool isShowButton) {
        // When the mode is unchanged, restore is skipped and only the text and flags change; two
        // simple prompts in a row just overwrite each other.
        if (hintDialog != null && hintDialogType == DialogType.simpleType) {

            hintDialog.GetComponent<Prompt>().setPrompt(dialogTitle, dialogBody, isShowLoading, isShowButton, false);
            hintDialog.SetActive(true);
            return hintDialog;
        } else {
            hintDialogType = DialogType.simpleType;
            GameObject dialog = CreateOrLoadDialog();

            dialog.GetComponent<Prompt>().setPrompt(dialogTitle, dialogBody, isShowLoading, isShowButton, false);
            return dialog;
        }
    }
    /// <summary>
    /// 创建或取得提示面板实例 （回调类型）
    /// </summary>
    /// <param name="key">返回值1</param>
    /// <param name="dialogTitle">面板标题</param>
    /// <param name="dialogBody">面板内容</param>
    /// <param name="callback">回调</param>
    /// <returns></returns>
    public GameObject CreateOrLoadDialog(string key, string dialogTitle, string dialogBody, CallBackSingle callback) {
        if (hintDialog != null && hintDialogType == DialogType.callbackType) {

            hintDialog.GetComponent<Prompt>().setPrompt(key, dialogTitle, dialogBody, callback);
            hintDialog.SetActive(true);
            return hintDialog;
        } else {
            // The mode is recorded before the panel is fetched, so the next callback-type call
            // takes the reuse branch.
            hintDialogType = DialogType.callbackType;
            GameObject dialog = CreateOrLoadDialog();
            dialog.GetComponent<Prompt>().setPrompt(key, dialogTitle, dialogBody, callback);
            return dialog;
        }
    }
    /// <summary>
    /// 创建或取得提示面板实例 （进度条类型）
    /// </summary>
    /// <param name="dialogTitle">面板标题</param>
    /// <param name="dialogBody">面板内容</param>
    /// <param name="isShowProgress">是否显示进度条</param>
    /// <returns></returns>
    public GameObject CreateOrLoadDialog(string dialogTitle, string dialogBody, bool isShowProgress) {
        if (hintDialog != null && hintDialogType == DialogType.progressType) {
            hintDialog.GetComponent<Prompt>().setPrompt(dialogTitle, dialogBody, false, false, isShowProgress);
            hintDialog.SetActive(true);
            return hintDialog;
        } else {
            hintDialogType = DialogType.progressType;
            GameObject dialog = CreateOrLoadDialog();
            dialog.GetComponent<Prompt>().setPrompt(dialogTitle, dialogBody, false, false, isShowProgress);
            return dialog;
        }
    }
    /// <summary>
    /// 进度条类型的提示框才能显示进度条
    /// </summary>
    /// <param name="progress">进度(0~1)最大值1，最小值0</param>
    /// <returns>返回真代表进度条被成功设置了</returns>
    public bool setDialogProgressBar(float progress) {
        // Returns false whenever the last dialog was not progress type, even if the panel exists.
        if (hintDialog != null && hintDialogType == DialogType.progressType) {
            hintDialog.GetComponent<Prompt>().SetProgressBar(progress);
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Hides the panel but keeps it and its mode, so the next call in the same mode shows it again
    /// without restore.
    /// </summary>
    public void hideDialog() {
        if (hintDialog != null) {
            hintDialog.SetActive(false);
        }
    }

    /// <summary>
    /// Forgets the tracked rows without destroying their GameObjects, so the next showOnlineState
    /// creates fresh rows.
    /// </summary>
    public void setPersonnelItem() {
        _PItem.Clear();
    }

    /// <summary>
    /// initOnline must have run first, because _OnlineParent is then activated unconditionally. A
    /// zero sizeDelta makes the rect match its anchors. The invite callback and button flag apply
    /// only to rows created afterwards, because setAttribute on existing rows updates just the id
    /// and name.
    /// </summary>
    public void setOnlineParent(GameObject parent, Callback invite, bool isShowButton) {

        if (_OnlineParent != null) {
            _OnlineParent.transform.SetParent(parent.transform);
            _OnlineParent.GetComponent<RectTransform>().localPosition = Vector3.zero;
            _OnlineParent.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        }

        _OnlineParent.SetActive(true);
        _invite = invite;
        _isShowButton = isShowButton;
    }
    /// <summary>
    /// Each part is loaded or looked up only if it is still null, so repeated calls are cheap. The
    /// panel stays hidden until setOnlineParent.
    /// </summary>
    public void initOnline(GameObject parent) {
        if (_OnlineParent == null) {
            _OnlineParent = AddChild(parent, Resources.Load("models/UI/OnlinePersonnel") as GameObject);
        }
        if (_OnlineGroup == null) {
            _OnlineGroup = _OnlineParent.transform.FindChild(("personnelGroup")).gameObject;
        }
        if (_OnlinePrefab == null) {
            _OnlinePrefab = Resources.Load("models/UI/personnelItem") as GameObject;
        }
        _OnlineParent.SetActive(false);
    }
    /// <summary>
    /// Only rows created after this call lose the invite callback and button; existing rows keep
    /// theirs.
    /// </summary>
    public void ClearOnline() {
        _invite = null;
        _isShowButton = false;
    }
    /// <summary>
    /// 根据服务器返回的key赋值
    /// </summary>
    /// <param name="key">服务器返回的key</param>
    /// <param name="value">服务器返回的值</param>
    public void showOnlineState(string key, int value) {
        // value is not read. "OK" syncs rows with userName using the same reuse-then-trim pattern
        // as the server list: with 4 rows and 2 users, rows 0 and 1 are updated and rows 3 and 2
        // are destroyed. "error" and any other key leave the list unchanged.
        switch (key) {
            case "OK":
                int length = 0;

                foreach (string userId in userName.Keys) {
                    if (_PItem.Count <= length) {
                        PersonnelItem item = AddChild(_OnlineGroup, _OnlinePrefab).GetComponent<PersonnelItem>();
                        item.setInitialize(userId, userName[userId], _invite, _isShowButton);
                        _PItem.Add(item);
                    } else {
                        _PItem[length].setAttribute(userId, userName[userId]);
                    }

                    length++;
                }

                if (length <= _PItem.Count) {
                    for (int i = _PItem.Count - 1; i >= length; i--) {
                        PersonnelItem removedItem = _PItem[i];
                        _PItem.RemoveAt(i);
                        Destroy(removedItem.gameObject);
                    }

                }
                break;

            case "error":
                break;
        }
    }
  
    /// <summary>
    /// With a null parent the instance is returned unparented and keeps the prefab's transform.
    /// Otherwise it takes the parent's layer and an identity local transform.
    /// </summary>
    public GameObject AddChild(GameObject parent, GameObject prefab) {
        GameObject result = Instantiate(prefab) as GameObject;
        if (result != null && parent != null) {
            Transform createTrans = result.transform;
            createTrans.SetParent(parent.transform);
            createTrans.localPosition = Vector3.zero;
            createTrans.localRotation = Quaternion.identity;
            createTrans.localScale = Vector3.one;
            result.layer = parent.layer;
        }
        return result;
    }
    /// <summary>
    /// Same as the two-argument AddChild, and also zeroes the RectTransform position and sizeDelta,
    /// so the prefab must carry a RectTransform. isCover is not read.
    /// </summary>
    public GameObject AddChild(GameObject parent, GameObject prefab, bool isCover) {
        GameObject result = Instantiate(prefab) as GameObject;
        if (result != null && parent != null) {
            Transform createTrans = result.transform;
            createTrans.SetParent(parent.transform);
            createTrans.localPosition = Vector3.zero;
            createTrans.localRotation = Quaternion.identity;
            createTrans.localScale = Vector3.one;
            result.layer = parent.layer;
        }

        result.GetComponent<RectTransform>().localPosition = Vector3.zero;
        result.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        return result;
    }

    /// <summary>
    /// NullType marks that no public dialog call has happened yet.
    /// </summary>
    private enum DialogType {
        simpleType = 0,
        callbackType = 1,
        progressType = 2,
        NullType = 3
    };
}
