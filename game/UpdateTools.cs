/*
 * Creates a single hidden host object on first request that survives scene loads and raises its
 * event every fifth frame.
 */
using UnityEngine;

/// <summary>
/// 由于Update方法每帧都会被调用，这在某些情况下代价比较大，
/// 在此提供Update的隔段触发方法。
/// </summary>
public class UpdateTools:MonoBehaviour {
#region Singleton
	private static GameObject _toolsObj;
	private static UpdateTools _instance;
	public static UpdateTools GetInstance(){
		// Checks the object rather than the component, so the host is rebuilt after
		// OnApplicationQuit clears it.
		if(_toolsObj==null){
			_toolsObj=new GameObject();
			_toolsObj.name="UpdateTools";
			_instance=_toolsObj.AddComponent<UpdateTools>();
		}
		
		return _instance;
	}
#endregion

	public delegate void UpdateEventHandler();
	public event UpdateEventHandler updateEventHandler;

	void Update(){
		if(updateEventHandler!=null){
			// Fires on frames 0, 5, 10 and so on. A handler added mid-cycle can wait up to four
			// frames.
			if(Time.frameCount%5==0){
				updateEventHandler();
			}
		}
	}

	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}

	void OnApplicationQuit(){
		if(_toolsObj!=null){
			Destroy(_toolsObj);
			_toolsObj=null;
		}
	}
}
