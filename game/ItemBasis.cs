/*
 * Base for list rows: setInitialize wires the button once, setAttribute refreshes the shown data,
 * and setButtonDisable toggles clicking.
 */
using UnityEngine;

public abstract class ItemBasis :MonoBehaviour {

	public abstract void setInitialize (string key, string Name, int number, int maxNumber, string Describe, CallBack callback);

	public abstract void setAttribute (string key, string Name, int number, int maxNumber, string Describe);

	public abstract void setButtonDisable (bool isEnable);

}
