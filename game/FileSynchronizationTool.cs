/*
 * Keeps the game's resources under Application.persistentDataPath in step with a remote config.
 * ThanVersion starts the Wait coroutine, which downloads config.txt, saves it as netConfig.txt and
 * compares it section by section with the local config.txt. In each section whose Version differs,
 * changed entries are downloaded and entries missing remotely are deleted, and config.txt is
 * rewritten after every change. Progress and results go out as string-tagged callback invocations,
 * while DownloadProgress polls the shared www field. The helpers build paths by plain string
 * concatenation, so name arguments are expected to start with a separator.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using LitJson;

public class FileSynchronizationTool : MonoBehaviour {

    /// <summary>
    /// Counter of pending downloads: the string-path Wait overload decrements it and
    /// DownloadComplete compares it with zero.
    /// </summary>
    int i;
    /// <summary>
    /// The request currently in flight. The update coroutine reassigns it for every download, so
    /// DownloadProgress always polls the latest one.
    /// </summary>
    WWW www;
    bool isDownload = false;

    /// <summary>
    /// 进行游戏本地的资源下载比较
    /// </summary>
    /// <param name="callback">Callback.</param>
    IEnumerator Wait (CallBack callback)
    {
        // 保存文件名
        string TestName = null;
        // Set after each LZMA extraction; TsetPath is logged once the whole update succeeds.
        string TsetPath = null;

        //进行下载是否完成的判断
        bool isComplete = false;
        //用来保存循环的次数
        int number = 0;

        //分别进行校验，直到成功或校验三次再返回游戏
        do
        {
            // Each outer attempt fetches the remote config again. There are up to three attempts,
            // and the loop stops after the first attempt in which every section updated.
            string url = yahooNetwork.instance.GetGameFs("/assets/config.txt");

            using (www = new WWW(url))
            {
                //用来判断游戏的资源是否下载成功，下载成功跳出循环读取游戏资源,如检验不成功，会从头重新开始校验
                isComplete = true;
                // The callback receives an event tag plus display strings; the tags used here are
                // Download, Finished, VersionNotConform, DeleteFile and END.
                callback.Invoke("Download", new object[] { "下载配置文件" });
                // Suspends the coroutine until the request finishes; the using block disposes the
                // request when the attempt ends.
                yield return www;

                callback.Invoke("Finished", new object[] { "正在比对配置文件" });

                //如过成功，开始比对文件
                if (www.isDone && www.error == null)
                {
                    //生成本地的配置文件
                    CreateFile(Application.persistentDataPath, string.Empty, "/netConfig.txt", www.text);
                    //读取配置文件
                    string strLine = LoadFile(Application.persistentDataPath, "/netConfig.txt");

                    JsonData netConfig = JsonMapper.ToObject(strLine);

                    // LoadFile returns null if config.txt cannot be opened.
                    strLine = LoadFile(Application.persistentDataPath, "/config.txt");

                    JsonData locConfig = JsonMapper.ToObject(strLine);

                    // The local config is parsed twice. locConfig is edited and written back,
                    // while Config is a scratch copy whose child keys are removed as they are
                    // matched. Whatever remains in a section afterwards exists only locally and is
                    // deleted.
                    JsonData Config = JsonMapper.ToObject(strLine);
                    //添加成功
                    bool isComplete1 = true;

                    // Each top-level key is a section. The Version section holds compile and
                    // resources numbers; every other section holds its own Version plus one object
                    // per file entry.
                    foreach (string key in ((IDictionary)netConfig).Keys)
                    {
                        if (key.Equals("Version"))
                        {
                            //进行与GAMEFS上的大版本进行比较
                            if ((int)netConfig[key]["compile"] != (int)locConfig[key]["compile"])
                            {
                                // A different compile number stops the update at once, with no
                                // retry and no END callback, and the downloaded config is removed.
                                callback.Invoke("VersionNotConform");
                                DeleteFile(Application.persistentDataPath, "/netConfig.txt");
                                yield break;
                            }
                            //如正确，进行下一步校验
                            if ((int)netConfig[key]["resources"] == (int)locConfig[key]["resources"])
                            {
                                // Equal resources numbers mean there is nothing to update: the
                                // bundle is loaded from disk, the level is loaded and the
                                // coroutine ends. No END callback is sent in this case.
                                Debug.Log(Application.persistentDataPath + "/assets/Scenes/Test.unity3d");
                                AssetBundle.CreateFromFile(Application.persistentDataPath + "/assets/Scenes/Test.unity3d");
                                Application.LoadLevel("Level 7");
                                yield break;
                            }
                        }
                        else
                        {
                            //本地没有这一类时，先添加版本为0的空类，再进行比对
                            if (!((IDictionary)locConfig).Contains(key))
                            {
                                // A section that is new to this device starts at Version 0 with an
                                // empty scratch copy, so every entry in it counts as new. Example:
                                // remote Version 2 against local 0 enters the entry loop.
                                locConfig[key] = JsonMapper.ToObject("{\"Version\":0}");
                                Config[key] = JsonMapper.ToObject("{}");
                            }
                            if ((int)netConfig[key]["Version"] != (int)locConfig[key]["Version"])
                            {
                                // 遍历里面的内容，进行比对
                                // 此时存在两种可能，可能是版本不一致，也可能是添加了内容

                                foreach (string childkey in netConfig[key].Inst_Object.Keys)
                                {

                                    // The section's own Version key is not a file entry. Removing
                                    // it from the scratch copy keeps it off the deletion list.
                                    if (childkey.Equals("Version"))
                                    {
                                        ((IDictionary)Config[key]).Remove(childkey);
                                        continue;
                                    }

                                    //如果其中一方没有这一项，则进行添加或删除
                                    if (((IDictionary)Config[key]).Contains(childkey))
                                    {
                                        ((IDictionary)Config[key]).Remove(childkey);

                                        // For an entry present on both sides, the download is
                                        // skipped only when the entry versions match. An entry
                                        // absent locally always falls through to download.
                                        if ((int)netConfig[key][childkey]["Version"] == (int)locConfig[key][childkey]["Version"])
                                        {
                                            continue;
                                        }
                                    }

                                    //本地保存位置必须位于数据目录之内
                                    string entryFolder = Application.persistentDataPath + (string)netConfig[key][childkey]["FilePath"];
                                    string entryName = (string)netConfig[key][childkey]["FileName"];
                                    // The folder and both joined forms of the file path (with "//"
                                    // as CreateFile builds it, and bare as the LZMA target) must
                                    // resolve inside the data folder. A FilePath such as "/../x"
                                    // fails this check.
                                    if (!IsInsideFolder(Application.persistentDataPath, entryFolder)
                                        || !IsInsideFolder(Application.persistentDataPath, entryFolder + "//" + entryName)
                                        || !IsInsideFolder(Application.persistentDataPath, entryFolder + entryName))
                                    {
                                        Debug.Log(entryFolder + entryName);
                                        // A rejected entry marks the section incomplete, so its
                                        // Version is not advanced, but the remaining entries are
                                        // still processed.
                                        isComplete1 = false;
                                        continue;
                                    }

                                    //资源地址
                                    url = yahooNetwork.instance.GetGameFs((string)netConfig[key][childkey]["FilePath"] + (string)netConfig[key][childkey]["FileName"] + ".zip");

                                    // Inner retry loop: each entry gets up to three download
                                    // attempts, independently of the outer attempts.
                                    bool isComplete2 = false;
                                    //用来保存循环的次数
                                    int number1 = 0;

                                    //分别进行校验，直到成功或校验三次再返回游戏
                                    do
                                    {
                                        //用来判断游戏的资源是否下载成功，下载成功跳出循环读取游戏资源,如检验不成功，会从头重新开始校验
                                        isComplete2 = true;
                                        Debug.Log(url);
                                        using (www = new WWW(url))
                                        {
                                            callback.Invoke("Download", new object[] { "正在下载文件" });
                                            yield return www;

                                            callback.Invoke("Finished", new object[] { "解压文件" });
                                            //如过成功，解压文件
                                            if (www.isDone && www.error == null)
                                            {
                                                // Language entries are stored as the response text.
                                                // Any other entry is treated as LZMA data and
                                                // unpacked to FilePath plus FileName, after the
                                                // folder is created.
                                                if ("Language".Equals(key))
                                                {
                                                    CreateFile(Application.persistentDataPath, (string)netConfig[key][childkey]["FilePath"], (string)netConfig[key][childkey]["FileName"], www.text);
                                                }
                                                else
                                                {
                                                    Compression.instance.DecompressFileLZMA(www.bytes, CreateFolder(Application.persistentDataPath, (string)netConfig[key][childkey]["FilePath"]) + (string)netConfig[key][childkey]["FileName"]);
                                                    TestName = childkey;
                                                    TsetPath = Application.persistentDataPath + (string)netConfig[key][childkey]["FilePath"] + (string)netConfig[key][childkey]["FileName"];
                                                }
                                            }
                                            else
                                            {
                                                //没有下载成功，则重新开始下载，否则进行更新本地配置文件
                                                isComplete2 = false;
                                                Debug.Log(www.error);
                                            }
                                        }
                                        // A failed attempt retries the same URL; after the third
                                        // failure the loop exits with isComplete2 false.
                                        number1++;

                                    } while (number1 < 3 && !isComplete2);

                                    //判断下载是否成功
                                    if (isComplete2)
                                    {
                                        //更新成功，添加本地配置文件
                                        locConfig[key][childkey] = netConfig[key][childkey];
                                        // Writing config.txt after each entry keeps a record of
                                        // the entries already fetched if the update stops part
                                        // way.
                                        CreateFile(Application.persistentDataPath, string.Empty, "/config.txt", locConfig.ToJson());
                                    }
                                    else
                                    {
                                        // A failed entry keeps the section's Version unchanged, so
                                        // a later run checks that section again.
                                        isComplete1 = false;
                                    }
                                }

                                callback.Invoke("DeleteFile", new object[] { "删除多余文件" });

                                // 删除文件
                                foreach (string deletekey in Config[key].Inst_Object.Keys)
                                {
                                    Debug.Log("44");
                                    // Each leftover scratch key is removed from locConfig and
                                    // config.txt before its file is deleted.
                                    string deleteFileName = (string)locConfig[key][deletekey]["FileName"];
                                    ((IDictionary)locConfig[key]).Remove(deletekey);
                                    CreateFile(Application.persistentDataPath, string.Empty, "/config.txt", locConfig.ToJson());
                                    // The delete path is persistentDataPath plus "/" plus FileName
                                    // only, without the entry's FilePath, and it must resolve
                                    // inside the data folder. A failure is logged but does not
                                    // mark the section incomplete.
                                    if (!IsInsideFolder(Application.persistentDataPath, Application.persistentDataPath + "/" + deleteFileName)
                                        || !DeleteFile(Application.persistentDataPath, deleteFileName))
                                    {
                                        Debug.Log("文件删除失败");
                                        yahooNetwork.instance.myClient.ErrorLog.WriteError("文件删除失败");
                                    }
                                }
                            }

                            // Only a fully updated section receives the remote Version number.
                            if (isComplete1)
                            {
                                locConfig[key]["Version"] = netConfig[key]["Version"];
                                CreateFile(Application.persistentDataPath, string.Empty, "/config.txt", locConfig.ToJson());
                            }
                            else
                            {
                                // One incomplete section makes the whole outer attempt fail and
                                // repeat, if attempts remain.
                                isComplete = false;
                            }
                        }
                    }
                }
                else
                {
                    //没有正常获取数据文件则重新下载
                    Debug.Log(www.error);
                    // A failed config download also counts as a failed attempt.
                    isComplete = false;
                }
            }
            number++;
        }
        while (number < 3 && !isComplete);

        // On success the downloaded config replaces config.txt outright, so the saved local file
        // ends up identical to the remote one.
        if (isComplete)
        {
            callback.Invoke("END", new object[] { "更新完成", "点击确定重新开始游戏" });
            Debug.Log(TsetPath);

             // File.Move throws if the destination exists, so the old config.txt has to be deleted
             // first.
             if (File.Exists(Application.persistentDataPath + "/config.txt"))
             {
                 DeleteFile(Application.persistentDataPath, "/config.txt");
             }

             File.Move(Application.persistentDataPath + "/netConfig.txt", Application.persistentDataPath + "/config.txt");
        }
        else
        {
            callback.Invoke("END", new object[] { "更新失败" });
        }
    }

    /// <summary>
    /// 判断路径是否位于指定文件夹之内
    /// </summary>
    private static bool IsInsideFolder(string basePath, string path)
    {
        try
        {
            // Both paths are made absolute and stripped of trailing separators before comparison;
            // an empty base path means the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The separator after root stops prefix matches on sibling folders. Example: with root
            // "/data", "/data/assets/a" is inside, but "/data2/x" is not.
            return full == root || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            // Any path that GetFullPath rejects counts as outside.
            return false;
        }
    }

    /// <summary>
    /// 获取资源下载进度
    /// </summary>
    /// <returns>The progress.</returns>
    public float DownloadProgress()
    {
        // Reports progress only while a request exists and is still running.
        if (www != null)
        {
            if (!www.isDone)
            {
                return www.progress;
            }
        }

        // Returns 0 before any request and after completion, including when a download has just
        // finished.
        return 0;
    }

    /// <summary>
    /// 进行更高一层的判断，判断跳转到哪个场景。
    /// 进行登陆，如登陆过，跳转到游戏界面，否则保留再登录界面。
    /// </summary>
    public void ThanVersion(CallBack callback)
    {
        // Runs the whole update as a coroutine on this component, so the component must stay
        // active until it ends.
        StartCoroutine(Wait(callback));
    }

    /// <summary>
    /// 下载比较完成后进行游戏的读取
    /// </summary>
    public void DownloadComplete(CallBack callback)
    {
        // Clears isDownload only when no downloads counted by i remain.
        if (i == 0)
        {
            isDownload = false;
        }
    }

    /// <summary>
    /// 首次登陆游戏后，释放游戏的初始化资源
    /// </summary>
    public void initResources()
    {
        //第一次登陆游戏
        if (!PlayerPrefs.HasKey("First"))
        {
            //加载资源并生成文件,修改文件名称
            TextAsset configAsset = (TextAsset)Resources.Load("config", typeof(TextAsset));
            // On first run the bundled config text is copied to config.txt in the data folder.
            CreateFile(Application.persistentDataPath, string.Empty, "/config.txt", configAsset.text);

            JsonData config = JsonMapper.ToObject(configAsset.text);
            ResourceManagement.instance.MyConfig = config;
            // Every Language entry except Version is copied from the Resources text asset named by
            // its key to its configured FilePath and FileName.
            foreach (string key in config["Language"].Inst_Object.Keys)
            {
                if(!"Version".Equals(key))
                {
                    TextAsset text = (TextAsset)Resources.Load(key, typeof(TextAsset));
                    CreateFile(Application.persistentDataPath, (string)config["Language"][key]["FilePath"], (string)config["Language"][key]["FileName"], text.text);
                }
            }

            // The First flag ensures the copy happens once; later runs read the saved config.txt
            // instead.
            PlayerPrefs.SetInt("First", 1);
        }
        else
        {
            // This branch assumes config.txt exists; File.OpenText throws if it does not.
            StreamReader sr = File.OpenText(Application.persistentDataPath + "/config.txt");
            string line = sr.ReadToEnd();
            sr.Close();
            JsonData config = JsonMapper.ToObject(line);

            ResourceManagement.instance.MyConfig = config;
        }
    }

    // 进行文件的下载,并进行文件内容的校验。
    IEnumerator Wait(string path, string name, string GameFS, CallBackNoParameter callback)
    {
        print(GameFS);
        WWW www = new WWW(GameFS);
        yield return www;

        Debug.Log(www.text);
        // Decrements the shared pending counter once this request finishes.
        i--;
        if (i == 0 && isDownload)
        {
            //下载完成
        }
    }

    /// <summary>
    /// 在路径下创建文件夹
    /// </summary>
    /// <param name="path"></param>
    /// <param name="FolderName"></param>
    public string CreateFolder(string path, string FolderName)
    {
        // The name is appended without a separator. Example: "/data" + "/assets/" gives
        // "/data/assets/"; an empty FolderName returns path unchanged.
        string _path = path + FolderName;

        if (!Directory.Exists(_path))
        {
            Directory.CreateDirectory(_path);
        }
        return _path;
    }

    /// <summary>
    /// 在本地创建文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <param name="info"></param>
    public void CreateFile(string systemPath, string filePath, string fileName, string info)
    {
        StreamWriter sw;
        // The target folder is created first, so writing into a new FilePath does not fail for a
        // missing directory.
        FileInfo t = new FileInfo(CreateFolder(systemPath, filePath) + "//" + fileName);

        // CreateText replaces any existing file, so each call rewrites the file completely.
        sw = t.CreateText();

        // WriteLine adds a line terminator after the content.
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// 文件重命名
    /// </summary>
    public void FileRename(string originalPath, string changePath)
    {
        File.Move(originalPath, changePath);
    }

    /// <summary>
    /// 读取本地的文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public string LoadFile(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            // path and name are concatenated directly, so name must begin with a separator.
            sr = File.OpenText(path + name);
        }
        catch (Exception)
        {
            // A file that cannot be opened yields null instead of an exception.
            return null;
        }

        string line = sr.ReadToEnd();

        sr.Close();
        sr.Dispose();

        return line;
    }

    IEnumerator loadassetbundle(string url)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.isDone == true)
        {
            byte[] model = w.bytes;
            // The bytes are saved as Model.assetbundle in the data folder; an existing file is
            // left as it is.
            CreateassetbundleFile(Application.persistentDataPath, "Model.assetbundle", model, model.Length);
        }
    }

    /// <summary>
    /// 获取文件夹下所有文件的大小 （KB为单位）
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public int GetAllFileSize(string filePath)
    {
        int size = 0;

        if (!Directory.Exists(filePath))
        {
            return 0;
        }

        DirectoryInfo getFiles = new DirectoryInfo(filePath);

        FileInfo[] fs = getFiles.GetFiles();

        foreach (FileInfo f in fs)
        {
            // Each file is rounded down to whole KB on its own, so three 1500-byte files give
            // 1+1+1 = 3, and files under 1024 bytes add 0.
            size += Convert.ToInt32(f.Length / 1024);
        }

        //获取该文件夹下所有文件夹的大小
        DirectoryInfo[] dirs = getFiles.GetDirectories();

        if (dirs.Length > 0)
        {
            for (int i = 0; i < dirs.Length; i++)
            {
                // Subfolders are added recursively with the same rounding.
                size += GetAllFileSize(dirs[i].FullName);
            }
        }
        return size;
    }

    /// <summary>
    /// 获取文件的大小 （KB为单位）
    /// </summary>
    /// <param name="FilePath"></param>
    /// <param name="FileName"></param>
    /// <returns></returns>
    public int GetFileSize(string FilePath, string FileName)
    {
        int size = 0;

        // A missing folder or file gives 0; the size is rounded down to whole KB.
        if (!Directory.Exists(FilePath) || !File.Exists(FilePath + FileName))
        {
            return 0;
        }

        FileInfo f = new FileInfo(FilePath + FileName);

        size += Convert.ToInt32(f.Length / 1024);

        return size;
    }

    void CreateassetbundleFile(string path, string name, byte[] info, int length)
    {
        System.IO.Stream sw;

        FileInfo t = new FileInfo(path + "//" + name);
        // Writes only when the file does not exist yet, so an existing file is never overwritten.
        if (!t.Exists)
        {
            sw = t.Create();
        }
        else
        {
            return;
        }

        sw.Write(info, 0, length);
        sw.Close();
        sw.Dispose();
    }

    IEnumerator LoadAssetbundleFromLocal(string path, string name)
    {
        print("file:///" + path + "/" + name);
        WWW www = new WWW("file:///" + path + "/" + name);
        yield return www;
        if (www.isDone == true)
        {
            Instantiate(www.assetBundle.mainAsset);
        }
    }

    /// <summary>
    /// 根据完整路径删除文件
    /// </summary>
    /// <param name="filePath"></param>
    public bool DeleteFile(string filePath)
    {
        // Takes a full path; returns false when there is no file to delete.
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 根据相对路径删除文件夹下的文件
    /// </summary>
    /// <param name="filePath"></param>
    public bool DeleteFile(string path, string filesName)
    {
        bool isSucceed = false;
        try
        {
            // The folder and file name are joined with "/", so callers passing "/config.txt"
            // produce a doubled separator.
            if (Directory.Exists(path) && File.Exists(path + "/" + filesName))
            {
                File.Delete(path + "/" + filesName);
                isSucceed = true;
            }
        }
        catch
        {
            // Any exception during deletion is reported as false.
            return isSucceed;
        }

        return isSucceed;
    }
}
