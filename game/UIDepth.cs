/*
 * Sets a sorting order at Start. UI objects get a Canvas, added if missing, that overrides
 * sorting; other objects have the order set on every child renderer.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
	public int order = 0;
	public bool isUI = true;
	void Start () 
	{
		if (isUI)
		{
			Canvas canvas = GetComponent<Canvas>();
			if (canvas == null)
			{
				canvas = gameObject.AddComponent<Canvas>();
			}
			canvas.overrideSorting = true;
			canvas.sortingOrder = order;
		}
		else 
		{
			Renderer [] renderers = GetComponentsInChildren<Renderer>();
			foreach (Renderer t_r in renderers)
			{
				t_r.sortingOrder = order;
			}
		}
	}
}
