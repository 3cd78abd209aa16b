// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass (not the engine's code):
// this is not an Android player, so calls do nothing and values read are the type's default (an
// object read is a blank one whose calls do nothing too).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { }

		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
