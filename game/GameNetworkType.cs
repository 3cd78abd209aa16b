/*
 * Holds, for the whole process, whether the game runs single-player or networked. Other scripts
 * read it in Awake and Start to choose their code path.
 */
using UnityEngine;

public class GameNetworkType{

    public enum GNType
    {
        Type_Single,
        Type_Network,
		Type_empty
    }

    static public readonly GameNetworkType instance = new GameNetworkType ();

    /// <summary>
    /// Starts as Type_empty, so checks that test only for Single or Network take neither branch
    /// until SetGameType runs.
    /// </summary>
    public GNType gameType = GNType.Type_empty;

    private GameNetworkType ()
    {

    }

    /// <summary>
    /// Maps 0, 1 and 2 to the three modes; any other value leaves gameType unchanged.
    /// </summary>
    public void SetGameType(int t)
    {
        switch(t)
        {
            case 0:
                gameType = GNType.Type_Single;
                break;
            case 1:
                gameType = GNType.Type_Network;
                break;
			case 2:
                gameType = GNType.Type_empty;
                break;
        }
    }
}
