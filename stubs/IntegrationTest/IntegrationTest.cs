// Stand-in for Unity Test Tools' IntegrationTest; not the vendor's code.
// Assert prints whether the check passed or failed, with its message.
using UnityEngine;

public static class IntegrationTest
{
	public static void Assert(bool condition, string message)
	{
		Debug.Log("IntegrationTest " + (condition ? "pass" : "fail") + ": " + message);
	}
}
