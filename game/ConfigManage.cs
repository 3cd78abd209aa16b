using LitJson;
using UnityEngine;

public class ConfigManage
{
    private ConfigManage()
    { }
    public static readonly ConfigManage instance = new ConfigManage();

    private JsonData mainConfig;
    private AssetBundle bundle;

    public JsonData MainConfig
    {
        get { return mainConfig; }
    }
    
    /// <summary>
    /// Reads config.txt from persistentDataPath. The second argument starts with a slash.
    /// </summary>
    public void loadConfig()
    {
        string ConfigString=FileHelper.OpenFile(Application.persistentDataPath, "/config.txt");
        Debug.Log(ConfigString);
        mainConfig = JsonMapper.ToObject(ConfigString);
        Debug.Log(mainConfig);
        
    }

    //场景跳转
    public void SceneSkip(string SceneName)
    {
        Debug.Log("12321");
        Debug.Log(Application.persistentDataPath + "/assets/Scenes/Test.unity3d");
        // The bundle is opened before the load so the scene inside it can be found, and stays open
        // until the next skip, as the load happens at the end of the frame. Unload(false) keeps
        // assets already loaded.
        if (bundle != null)
        {
            bundle.Unload(false);
        }
        bundle = AssetBundle.CreateFromFile(Application.persistentDataPath + "/assets/Scenes/Test.unity3d");
        Application.LoadLevel(SceneName);
    }
}
