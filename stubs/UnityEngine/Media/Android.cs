// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass (not the engine's code):
// this is not an Android player, so calls do nothing and values read are the type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { }

		public T GetStatic<T>(string fieldName) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
