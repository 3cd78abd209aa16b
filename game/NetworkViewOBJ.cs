/*
 * Classifies each networked unit or building by who created it and relays its commands. Awake runs
 * once on spawn. In single-player it strips enemy-only components and team-colour children, then
 * removes itself. In network mode it compares myOwnerID with the local user and the friends list
 * to choose tag, layer, friend flag and fog-of-war components, registers the object with the
 * NetworkAImanager on a GameObject named after the owner, and applies that owner's team colour.
 * The Send methods queue this object's commands on the shared YaHooNetworkManager batches, keyed
 * by networkViewID and myOwnerID, while setUnitMove and TakeDamageNetwork apply commands that
 * arrive.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerIOClient;

public class NetworkViewOBJ : MonoBehaviour{

	#region 屬性欄位

	/// <summary>
	/// Selects the Awake branch. Type_Unit fetches unitManager and gets unit tags, any other owned
	/// type is tagged "fBuilding", and a non-owned Type_Static keeps its prefab tag and layer.
	/// </summary>
	public enum ObjType
	{
		Type_Unit,
		Type_Building,
		Type_Static,
    }


    /// <summary>
    /// YaHooNetworkManager writes this onto the prefab before instantiating it, so Awake and every
    /// outgoing command already see it.
    /// </summary>
    public int networkViewID;//唯一代號

    private Connection _myConnection;//自己的Pio 連線網路
    public unitManager myUnitManager;//如果是士兵的話抓取Unit管理器
    private bool _isMine;//如果是自己的物件
    public ObjType objType;//單位類型
	/// <summary>
	/// Must be set before Awake, which compares it with the local user ID, uses it as the name of
	/// the owner's NetworkAImanager object and as the teamColor key; "Master" is skipped for team
	/// colour.
	/// </summary>
	public string myOwnerID = string.Empty;//創建者ID

	/// <summary>
	/// Starts at the origin, so a first target within 3.5 units of the origin is never sent.
	/// </summary>
	private Vector3 _lastPosition = Vector3.zero;//最後移動的位置


	#endregion

	#region 屬性

	public bool IsMine
	{
		get{ return _isMine;}
	}

	public Connection MyConnection
	{
		get{ return _myConnection;}
	}
	#endregion

	void Awake(){
		
		//取得單位管理器
		if(objType == ObjType.Type_Unit){
			myUnitManager = gameObject.GetComponent<unitManager>();
		}

		// In single-player, non-friendly units swap FollowMove and FOWRevealer for FOWRenderers,
		// team-colour children are destroyed, and this component removes itself, so the network
		// branch below never runs.
		if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single){
			
			if(GetComponent<unitManager>() != null)	{
				if(!GetComponent<unitManager>().isFriend && objType != ObjType.Type_Building){
					Destroy(GetComponent<FollowMove>());
					Destroy(GetComponent<FOWRevealer>());
					gameObject.AddComponent<FOWRenderers>();
				}
				
				ColorControll[] colorControls = GetComponentsInChildren<ColorControll>();
				if(colorControls.Length > 0){
					for(int i = 0 ; i < colorControls.Length;i++){
						Destroy(colorControls[i].gameObject);
					}
				}
			}
			
			Destroy(this);//如果是在單機模式隱藏架在物件上的網路物件包
		}
		
		else if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network){
			#region 初始化類變數
			
			//確認這個物件是否是我自己產生的

			if(myOwnerID == YaHooNetworkManager.instance.UserID){
				_myConnection = YaHooNetworkManager.instance.Pioconnection;
				if(objType == ObjType.Type_Unit){
					// Own units get the friend flag on both data and manager when data exists;
					// allies below set only one of the two.
					gameObject.tag = "Player";
					gameObject.layer = 8;

					unitManager myUnitControll = GetComponent<unitManager>();
					if(myUnitControll.data != null){
						myUnitControll.data.isFriend = true;
						myUnitControll.isFriend = true;
					}
					else{
						myUnitControll.isFriend = true;
					}
				}
				else {
					gameObject.tag = "fBuilding";
					gameObject.layer = 8;
				}

				_isMine = true;
			}
			else{
				// Owners not found in FriendsID by this linear scan are treated as enemies.
				bool isFriend = false;

				if(objType == ObjType.Type_Unit){

					foreach(string friendID in YaHooNetworkManager.instance.FriendsID){
						if(myOwnerID == friendID)
						{
							isFriend = true;
							break;
						}
					}

					if(isFriend)
					{
						gameObject.tag = "Player";
						gameObject.layer = 12;

						unitManager myUnitControll = GetComponent<unitManager>();
						if(myUnitControll.data != null){
							myUnitControll.data.isFriend = true;
						}
						else{
							myUnitControll.isFriend = true;
						}
					}
					else
					{
						gameObject.tag = "npc";
						gameObject.layer = 9;

						unitManager myUnitControll = GetComponent<unitManager>();
						if(myUnitControll.data != null){
							myUnitControll.data.isFriend = false;
						}
						else{
							myUnitControll.isFriend = false;
						}
						
						// Enemy units stop revealing fog and instead hide under it.
						Destroy(GetComponent<FOWRevealer>());
						gameObject.AddComponent<FOWRenderers>();
					}
				}
				else if(objType == ObjType.Type_Building)
				{
					foreach(string friendID in YaHooNetworkManager.instance.FriendsID){
						if(myOwnerID == friendID){
							isFriend = true;
							break;
						}
					}
					
					if(isFriend){
						gameObject.tag = "fBuilding";
						gameObject.layer = 12;
					}
					else{
						// Non-allied buildings whose modelName contains "Base" become "eBuilding"
						// with fog renderers; any other becomes "nEnemy" and keeps its
						// FOWRevealer.
						if(GetComponent<building>().modelName.Contains("Base")){
							gameObject.tag = "eBuilding";
							gameObject.layer = 9;

							Destroy(GetComponent<FOWRevealer>());
							gameObject.AddComponent<FOWRenderers>();
						}
						else{
							gameObject.tag = "nEnemy";
							gameObject.layer = 15;
						}
					}
				}
				_isMine = false;
			}
			
			
			_myConnection = YaHooNetworkManager.instance.Pioconnection;//抓取自己和Pio網路的連線接口
			//加入該隊伍的ＡＩ管理器
			//判斷ID是否存在
			if(GameObject.Find(myOwnerID) != null){
				// Owner groups are found by GameObject name: an owner's first object creates that
				// named object with a NetworkAImanager, later ones join its UnitList.
				GameObject.Find(myOwnerID).GetComponent<NetworkAImanager>().UnitList.Add(this);
			}

			else
			{
				GameObject g = new GameObject();
				g.name = myOwnerID;
				g.AddComponent<NetworkAImanager>();
				g.GetComponent<NetworkAImanager>().playerID = myOwnerID;
				g.GetComponent<NetworkAImanager>().UnitList.Add(this);
			}

			if(myOwnerID != "Master"){

				// An owner other than "Master" that is missing from teamColor makes this lookup
				// throw.
				int teamColor = YaHooNetworkManager.instance.teamColor[myOwnerID];
				ColorControll[] colorControls = GetComponentsInChildren<ColorControll>();

				if(colorControls.Length > 0){
					for(int i = 0 ; i < colorControls.Length;i++){
						colorControls[i].SetTeamColor(teamColor);
					}
				}
			}
			#endregion
		}	
	}

	#region Call Method
	
	//發送呼叫方法結果
	public void SendCallMethodName(string methodName)
	{
        // Sent at once, not batched by GameUpdate.
        _myConnection.Send("CallMethod", myOwnerID, networkViewID, methodName);
	}
	/// <summary>
	/// Goes into the occupation batch, which the manager sends only while it is master.
	/// </summary>
	public void SendSetHoldingPlayerID(string methodName, string playerID, bool isholding)
	{
		YaHooNetworkManager.instance.SetSendMessageInfo(networkViewID, methodName, playerID, isholding);
	}
	#endregion
	
	#region send Command
	
	//發送攻擊訊息結果
	public void SendAttackTarget(GameObject g, bool attackToDie)
	{
		// The target must carry a NetworkViewOBJ; its ID and owner identify the victim in the
		// attack entry.
		int targetID = g.GetComponent<NetworkViewOBJ>().networkViewID;
		string rivalID = g.GetComponent<NetworkViewOBJ>().myOwnerID;
		YaHooNetworkManager.instance.SetSendMessageInfo(myOwnerID, networkViewID, rivalID, targetID, attackToDie);
	}

	public void SendTargetPosition(Vector3 pos)
	{
		// Throttle: with last (0,0,0), a target of (2,0,2) is about 2.83 away and dropped, while
		// (3,0,3) is about 4.24 and queued.
		if(Vector3.Distance(_lastPosition, pos) < 3.5f){
			return;
		}

		_lastPosition = pos;
		
		float[] position = {pos.x, pos.y, pos.z};
		YaHooNetworkManager.instance.SetSendMessageInfo (myOwnerID, networkViewID, pos);
	}

	#endregion

	#region 接收訊號

	//更改單位移動目標
	public void setUnitMove(Vector3 pos){
		//判斷是此物件是否為單位物件
		if(myUnitManager != null)
		{
		 
			//team control
			if(IsMine){
				// Own units recompute formation through teamController, remote ones through
				// networkTeamController; both need a teamUnit component.
				GetComponent<teamUnit>().teamController.NewCalculatePosition(pos);
			}
			else{
				GetComponent<teamUnit>().networkTeamController.NewCalculatePosition(pos);
			}

			myUnitManager.MoveToTargetPosition(pos);
		}
	}

	//傷害計算
	public void TakeDamageNetwork(float damage, string attackName){

		if(objType == ObjType.Type_Unit){
			// Relies on myUnitManager having been fetched in Awake.
			myUnitManager.takeDamage(damage, attackName);
		}
		else if(objType == ObjType.Type_Building)
		{
			if(GetComponent<building>() != null){
				gameObject.GetComponent<building>().takeDamage(damage, attackName);
			}
			else{
				Debug.Log("已经销毁建筑 ：" + networkViewID);
			}


		}
	}

	#endregion

	void OnDestroy(){
		// If the owner's object is already gone, nothing is removed.
		if(GameObject.Find(myOwnerID)){
			GameObject.Find(myOwnerID).GetComponent<NetworkAImanager>().UnitList.Remove(this);
		}
	}
}
