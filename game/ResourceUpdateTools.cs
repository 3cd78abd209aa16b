/*
 * Checks which user-selected scene bundles need downloading and fetches them through Unity's
 * versioned cache. ConfigComparison parses the remote config, rebuilds the shared TaskDataManage
 * lists and queues each uncached path and version. The Wait coroutine then downloads the queue in
 * order with retries, reports progress through the callback and clears the queue at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ResourceUpdateTools : MonoBehaviour {
    
    /// <summary>
    /// The request in flight, polled by DownloadProgress.
    /// </summary>
    private WWW www;

    /// <summary>
    /// The remote config last parsed by ConfigComparison, also stored on ResourceManagement.
    /// </summary>
    private JsonData netConfig;

    //代表的是文件的版本
    private List<int> versions = new List<int>();

    //代表的是文件的路径
    private List<string> FilePaths = new List<string>();

    /// <summary>
    /// 进行游戏本地的资源下载比较
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void ConfigComparison(string netConfigData, CallBack callback) {
        netConfig = JsonMapper.ToObject(netConfigData);
        ResourceManagement.instance.NetConfig = netConfig;

        #region PVE下载信息

        JsonData netSceneData = netConfig["Scene"]; //所有场景信息
        // localScene is read as an array of scene names that are already downloaded.
        JsonData localSceneData = netConfig["localScene"]; //本地场景信息

        Dictionary<string, ScenePath> userAssetScenePath = TaskDataManage.instance.GetScenePath(); //记录需要使用的资源
        List<string> userDownloadData = TaskDataManage.instance.GetUserDownloadData(); //用于保存用户已经选择的关卡
        List<string> downloadData = TaskDataManage.instance.GetHaveDownloaded(); //用于保存用户所有要使用的数据

        // These collections belong to TaskDataManage and are cleared in place, so other users of
        // them see the rebuilt contents.
        userAssetScenePath.Clear();
        downloadData.Clear();

        for (int i = 0; i < localSceneData.Count; i++) {
            string hasDownName = (string)localSceneData[i];
            downloadData.Add(hasDownName);
        }

        for (int i = 0; i < userDownloadData.Count; i++) {
            string userDataVariable = userDownloadData[i];
            // Selected levels not listed in the remote Scene object are skipped silently.
            if (netSceneData.Inst_Object.ContainsKey(userDataVariable)) {
                //对所有数据进行筛选，然后把用户需要的资源进行添加
                downloadData.Add(userDataVariable);

                //资源地址
                string tempPath = yahooNetwork.instance.GetGameFs((string)netSceneData[userDataVariable]["FilePath"] + "/" + (string)netSceneData[userDataVariable]["FileName"]);
                int tempVersion = (int)netSceneData[userDataVariable]["version"];
                userAssetScenePath.Add(userDataVariable, ScenePath.Create(tempPath, tempVersion));

                // A path is queued only once and only if the cache lacks that exact version.
                // Versions and FilePaths stay index-aligned because both are added together.
                if (!FilePaths.Contains(tempPath) 
                    && !Caching.IsVersionCached(tempPath, tempVersion)) 
                {
                    //如果现存数据不存在指定版本资源，则进行重新下载；否则跳过，不进行新资源下载
                    versions.Add(tempVersion);
                    FilePaths.Add(tempPath);                     
                }                  
            }
        }

        // The prepare message's format string receives the number of downloads queued.
        if (versions.Count > 0) {
            callback.Invoke("DownloadPrepare",new object[]{string.Format(multiLanguageText.instance.Get("MENU_DOWNLOAD_PREPARE"),versions.Count)});
            StartCoroutine(Wait(callback,netConfig));
        }
        else {
            callback.Invoke("Don'tUpdate", new object[]{multiLanguageText.instance.Get("MENU_UPDATE_THE_TEST_END")});
        }

        #endregion
    }

    // 进行文件的下载,并进行文件内容的校验。
    IEnumerator Wait (CallBack callback, JsonData netData)
    {
        //用来保存循环的次数 
        bool isNoError = true;
        string DownloadSceneName = "none";
        int DownloadNumber = 0;
        int MaxDownload = 3;

        //分别进行下载，失败时每个文件最多重试三次
        for (int i=0;i<versions.Count;i++)
        {
            // LoadFromCacheOrDownload uses the cached copy for this URL and version if present,
            // otherwise it downloads and caches it.
            using (www = WWW.LoadFromCacheOrDownload(FilePaths[i], versions[i]))
            {
                // The retry counter resets only when the path changes, so each file has its own
                // retry budget.
                if (!DownloadSceneName.Equals(FilePaths[i])) {
                    DownloadNumber = 0;
                    DownloadSceneName = FilePaths[i];
                }               
                // The shown index is 0-based: the first of three files reads as 0/3.
                callback.Invoke("Download",new object[]{multiLanguageText.instance.Get("MENU_IS_DOWNLOADING") + i + "/" + versions.Count});
                yield return www;
                if (www.isDone && www.error == null)
                {
                    Debug.Log(i + multiLanguageText.instance.Get("MENU_DOWNLOAD_SUCCESSFUL"));    
                }
                else
                {
                    Debug.Log(i + multiLanguageText.instance.Get("MENU_DOWNLOAD_FAILED_TO_DOWNLOAD")+ www.error);
                    // Decrementing i repeats the same file. Failures 1 to 3 retry, and the fourth
                    // failure marks an error and moves on, giving up to four attempts per file.
                    if (DownloadNumber < MaxDownload) {
                        i--;
                        DownloadNumber++;
                    } else {
                        isNoError = false;
                    }
                }
            }
        }       
        if (isNoError) {
            callback.Invoke("DownloadEnd", new object[]{multiLanguageText.instance.Get("MENU_DOWNLOAD_END_1")});
        } else {
            callback.Invoke("DownloadEnd", new object[]{multiLanguageText.instance.Get("MENU_DOWNLOAD_END_2")});
        }
        // The coroutine reads versions and FilePaths live, so they must stay unchanged until they
        // are cleared here, which also empties them for the next comparison.
        versions.Clear();
        FilePaths.Clear();
    }
    
    /// <summary>
    /// 获取资源下载进度
    /// </summary>
    /// <returns>The progress.</returns>
    public float DownloadProgress ()
    {
        // Returns progress only while a request is running, and 0 otherwise.
        if (www != null) {
            if (!www.isDone) {
                return www.progress;
            }
        } 

        return 0;
    }
}
