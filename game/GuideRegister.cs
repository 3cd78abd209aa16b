/*
 * Registers its object with GuideManager under guideRegisterID as a highlight target, a button, or
 * both, then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideRegister : MonoBehaviour {

	public bool isHeighLight;
	/// <summary>
	/// 点击按钮后执行的事件
	/// </summary>
	public Button clickButton;

	/// <summary>
	/// 用来分离有相同名称命名的对象
	/// </summary>
	public bool isGroups;

	public string guideRegisterID = string.Empty;

	void Start ()
	{
		RegisterObj ();
	}

	public void RegisterObj ()
	{
		// 判断是不是 ‘群组’
		if (isGroups == false || (isGroups == true && transform.GetSiblingIndex () == 0)) {
			if (GuideManager.instance != null) {
				if (isHeighLight) {
					GuideManager.instance.RegisterHeighObj (guideRegisterID, this.gameObject);
				}
				if (clickButton != null) {
					GuideManager.instance.RegisterButtonObj (guideRegisterID, clickButton);
				}
			}
		}

		Destroy (this);
	}

}
