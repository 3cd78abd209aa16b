/*
 * Starts three cheat detectors once per app run and, when any one fires, logs a fatal exception
 * hit to Google Analytics and shows a warning UI. Awake keeps the first copy alive across scene
 * loads by tagging it "Only", and a later copy that finds the tagged object destroys itself before
 * any detector starts. The detector callbacks only set flags. Update turns the first raised flag
 * into a single UI spawn under the "Canvas2D" object.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public class AntiCheatToolObj : MonoBehaviour
{
    private bool _isObscured;
    private bool _isSpeed;
    private bool _isInject;
    public GameObject cheatUI;
    private bool _showCheatUI = false;

    void Awake()
    {
        // If the object named "AntiCheatObj" already carries the "Only" tag, a copy is already
        // running, so this one removes itself and the detectors are not started twice.
        if(GameObject.Find("AntiCheatObj").CompareTag("Only"))
        {
            Destroy(gameObject);
            return;
        }
        // The tag is set before DontDestroyOnLoad so that a copy arriving with a later scene sees
        // it in the check above.
        gameObject.tag = "Only";
        DontDestroyOnLoad(gameObject);
        ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
        SpeedHackDetector.StartDetection(OnSpeedHackDetected);
        InjectionDetector.StartDetection(OnInjectionDetected);

    }
    void OnObscuredTypeCheatingDetected()
    {
        _isObscured = true;

        GoogleAnalyticsV3.getInstance().LogException(new ExceptionHitBuilder()
       .SetExceptionDescription("user cheating by Obscured!!!")
       .SetFatal(true));//设置应用程序是否由于异常而停止
    }

    void OnSpeedHackDetected()
    {
        _isSpeed = true;
        GoogleAnalyticsV3.getInstance().LogException(new ExceptionHitBuilder()
       .SetExceptionDescription("user cheating by Speed!!!")
       .SetFatal(true));//设置应用程序是否由于异常而停止
    }

    void OnInjectionDetected()
    {
        _isInject = true;
        GoogleAnalyticsV3.getInstance().LogException(new ExceptionHitBuilder()
       .SetExceptionDescription("user cheating by Injection!!!")
       .SetFatal(true));//设置应用程序是否由于异常而停止
    }

    void Update()
    {
        // _showCheatUI latches after the first spawn, so later frames with flags still raised
        // create no more UI.
        if(!_showCheatUI)
        {
            if(_isObscured || _isSpeed || _isInject)
            {
                _showCheatUI = true;
                GameObject go = Instantiate(cheatUI) as GameObject;
                // The instance is parented to the object named "Canvas2D" and its local transform
                // is reset, so it sits at the canvas origin at unit scale.
                go.transform.SetParent(GameObject.Find("Canvas2D").transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                Debug.Log("ob "+_isObscured+" sp "+_isSpeed+" in "+_isInject);
            }
        }
    }
}
