using UnityEngine;

/// <summary>
/// Team colour mark on a networked unit or building. NetworkViewOBJ passes the owner's index from
/// YaHooNetworkManager.teamColor (0 to 5, the same colours as HoldUI and ScoreCardUI) and removes
/// the mark in single player. Other indices leave the colour as it is.
/// </summary>
public class ColorControll : MonoBehaviour
{
	public void SetTeamColor(int teamColor)
	{
		Renderer myRenderer = GetComponent<Renderer>();
		switch (teamColor)
		{
		case 0:
			myRenderer.material.color = new Color(0f, 6f / 255f, 190f / 255f);
			break;
		case 1:
			myRenderer.material.color = new Color(161f / 255f, 161f / 255f, 161f / 255f);
			break;
		case 2:
			myRenderer.material.color = new Color(1f, 158f / 255f, 0f);
			break;
		case 3:
			myRenderer.material.color = new Color(1f, 0f, 0f);
			break;
		case 4:
			myRenderer.material.color = new Color(15f / 255f, 201f / 255f, 69f / 255f);
			break;
		case 5:
			myRenderer.material.color = new Color(230f / 255f, 0f, 150f / 255f);
			break;
		}
	}
}
