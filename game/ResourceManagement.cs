/*
 * A process-wide singleton holding two configs: MyConfig, the local config set at startup, and
 * NetConfig, the remote config stored during update checks.
 */
using LitJson;

public class ResourceManagement
{
	private JsonData _mConfig;
	private JsonData _netConfig;
	
	private ResourceManagement()
	{
	}
	
	public static readonly ResourceManagement instance = new ResourceManagement();
	
	public JsonData MyConfig{
		get{
			return _mConfig;
		}
		set{
			_mConfig = value;
		}
	}

    public JsonData NetConfig {
        get {
            return _netConfig;
        }
        set {
            _netConfig = value;
        }
    }
}
