using UnityEngine;

/// <summary>
/// Sets draw order. UI objects get an overriding Canvas sortingOrder; other objects set it on every
/// child Renderer.
/// </summary>
public class UIDepth : MonoBehaviour
{
	public int order = 0;
	public bool isUI = true;
	void Start () 
	{
		if (isUI)
		{
			Canvas r = GetComponent<Canvas>();
			if (r == null)
			{
				r = gameObject.AddComponent<Canvas>();
			}
			r.overrideSorting = true;
			r.sortingOrder = order;
		}
		else 
		{
			Renderer [] r = GetComponentsInChildren<Renderer>();
			foreach (Renderer t_r in r)
			{
				t_r.sortingOrder = order;
			}
		}
	}
}
