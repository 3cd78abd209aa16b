using UnityEngine;

/// <summary>
/// A unit's selection flag and its health pie, drawn by gui while the unit is selected.
/// </summary>
public class selected : MonoBehaviour {
	public bool isSelected = false;

	private int _overlayIndex = 0;

	/// <summary>
	/// Full health shows the whole pie (overlays[0]); the pie shrinks as health falls.
	/// </summary>
	public void updateOverlay(float healthRatio) {
		_overlayIndex = (int)((1f - Mathf.Clamp01(healthRatio)) * 359f);
	}

	public Texture2D getOverlay() {
		return textureOverlays.temp.overlays[_overlayIndex];
	}
}
