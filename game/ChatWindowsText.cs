/*
 * Keeps the last 20 chat lines and, on each new message, rewrites the text window with them,
 * oldest first and one per line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatWindowsText : MonoBehaviour
{
	public Text textWindow;

	private List<string> TextList = new List<string>();

	private void Start()
	{
	}

	public void UpdateTextList(string str)
	{
		if (this.TextList.Count >= 20)
		{
			this.TextList.Remove(this.TextList[0]);
		}
		this.TextList.Add(str);
		this.textWindow.text = string.Empty;
		foreach (string current in this.TextList)
		{
			this.textWindow.text = this.textWindow.text + current + "\n";
		}
	}
}
