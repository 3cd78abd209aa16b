/*
 * Runs a capture point that a side takes by keeping units inside a sphere around it for holdTime
 * seconds. In single-player mode, FixedUpdate fills or drains a progress timer based on a flag set
 * by SecrhRange's overlap scan. There the point flips between captured and lost, updating the
 * progress UI and the fog-of-war revealer and sending CaptureBuilding or LostBuilding. In network
 * mode it runs a state machine of None, Holding and Holded instead. SecrhRange passes the names
 * Holding, Back and SetHoldedName to SendSetHoldingPlayerID, matching the public methods that
 * change that state. FixedUpdate always ends with SecrhRange, so each physics step updates the
 * timer before scanning the range.
 */
using UnityEngine;
using PathologicalGames;
using CodeStage.AntiCheat.ObscuredTypes;

public class holdTrigger : MonoBehaviour {
    public ObscuredFloat range = 2f;
	public ObscuredFloat holdTime = 5.0f;
	/// <summary>
	/// Chooses which overlap mask SecrhRange uses in single-player mode: it starts at 9, becomes 8
	/// once the point is captured and goes back to 9 when it is lost.
	/// </summary>
	private int _layer = 9;
	
	private holdTrigger.HoldState _holdState;
	
	/// <summary>
	/// The owning player in network mode; SecrhRange compares unit owners against it to tell
	/// defenders from rivals.
	/// </summary>
	private string _holdedPlayerID = string.Empty;
	/// <summary>
	/// The player whose hold is currently filling or draining the bar in network mode.
	/// </summary>
	private string _holdingPlayerID = string.Empty;
	
	private bool _isActiveHolding = false;
	private bool _isActiveHolded = false;
	
	/// <summary>
	/// Progress in seconds: it rises while holding and falls otherwise, and is set to zero once it
	/// reaches zero or below.
	/// </summary>
	private float _startTime = 0;
	
	private Collider[] _ObjInRange;
	
	private HoldUI _holdUI = null;
	
	private FOWRevealer _fowRev;
	
	private Transform _myTransf;
	
	private bool _isNetwork = false;

    /// <summary>
    /// Set while a Back request is pending; it stops network scanning and blocks the master's owner
    /// broadcast until SetHoldedName or the None state clears it.
    /// </summary>
    private bool _isPause = false;
	
	public enum HoldState{
		State_None = 0,
        State_Holded = 1,
        State_Holding = 2,
        State_Pause = 3,
	}

    void Awake(){
        _myTransf = transform;

        _fowRev = GetComponent<FOWRevealer>();

        if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single) {
            _isNetwork = false;
            return;
        }

        if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network) {
            _isNetwork = true;
            // Network matches use a 15-second capture time, overriding the value set in the
            // inspector.
            holdTime = 15;
            return;
        }
    }
	void FixedUpdate () {
		if(!_isNetwork){
			if(!_isActiveHolded){
				if(_isActiveHolding){
					// Example: with a 0.02 s step and holdTime 5, 250 steps of continuous presence
					// capture the point, and leaving after 100 steps drains the bar back over 100
					// steps.
					_startTime += Time.deltaTime;
				}
				else if(!_isActiveHolding){
					if(_startTime>0)
						_startTime-=Time.deltaTime;
					else
						_startTime = 0;
				}
				
				// On capture the layer switch makes SecrhRange scan the other mask, and the timer
				// resets so the same timer can count a later loss.
				if(_startTime>= holdTime){
					_isActiveHolded = true;
					_isActiveHolding = false;
                     
					UIGeneratorControll.temp.AddNoticeText( multiLanguageText.instance.Get("NOTICE_CAPTURE_OILRIG"), 3f, new Vector2( Screen.width/2, Screen.height/2 ), true );
					
					_layer = 8;
					
					_startTime = 0;
					
					_holdUI.SetFillAount(1);
					_holdUI.Change = true;
					
					_fowRev.enabled = true;
					
					gameObject.SendMessage("CaptureBuilding", null, SendMessageOptions.DontRequireReceiver);
					
				}
				else{
					if(_holdUI != null)
						_holdUI.SetFillAount(_startTime/holdTime);
				}		
			}
			else{
				// Owned branch: the same timer now counts units found by the other mask, and
				// reaching holdTime loses the point.
				if(_isActiveHolding){
					_startTime += Time.deltaTime;
				}
				else if(!_isActiveHolding){
					if(_startTime>0)
						_startTime-=Time.deltaTime;
					else
						_startTime = 0;
				}
				
				if(_startTime>= holdTime){
					_isActiveHolded = false;
					_isActiveHolding = false;

                    UIGeneratorControll.temp.AddNoticeText(multiLanguageText.instance.Get("NOTICE_LOST_OILRIG"), 3f, new Vector2(Screen.width / 2, Screen.height / 2), true);
					
					_layer = 9;
					
					_startTime = 0;
					
					_holdUI.SetFillAount(1);
					_holdUI.Change = false;
					
					_fowRev.enabled = false;

					gameObject.SendMessage("LostBuilding", null, SendMessageOptions.DontRequireReceiver);
				}
				else{
					if(_holdUI != null)
						_holdUI.SetFillAount(_startTime/holdTime);
				}		
			}
		}
		else if(_isNetwork){

            switch(_holdState) {
                case HoldState.State_None:
                    _isPause=false;

                    _fowRev.enabled = false;

                    // The UI is created on the first None step, so it exists before the Holding
                    // state reads it.
                    if(_holdUI == null) {
                        _holdUI = (UIGeneratorControll.temp.AddNewHoldUI(_myTransf.position)).GetComponent<HoldUI>();
                    }
                    break;
                case HoldState.State_Holded:
                    _isPause=false;

                    break;

                case HoldState.State_Holding:
                    // The bar shows the fraction done: 6 s of a 15 s hold gives 0.4.
                    _holdUI.SetFillAount(_startTime / holdTime);

                    if(_isActiveHolding) {
                        if(_startTime < holdTime) {
                            _startTime += Time.deltaTime;
                        }
                        else {
                            _startTime = holdTime;
                            // Only the master client, while _isActiveHolded is false and no Back
                            // is pending, broadcasts the holder as the new owner; otherwise the
                            // state just moves to Holded locally.
                            if(!_isActiveHolded && !_isPause && YaHooNetworkManager.instance.IsMaster) {
                                GetComponent<NetworkViewOBJ>().SendSetHoldingPlayerID("SetHoldedName", _holdingPlayerID, false);
                            }
                            else {
                                _holdState = HoldState.State_Holded;
                            }
                              
                        }
                    }
                    else {
                        // When the bar drains to zero the point returns to None; only the client
                        // whose user was the previous owner gets the lost notice and LostBuilding.
                        if(_startTime > 0) {
                            _startTime -= Time.deltaTime;
                        }
                        else {
                            _startTime = 0;
                            _fowRev.enabled = false;
                            _holdState = HoldState.State_None;
                            _isActiveHolded = false;

                            if(YaHooNetworkManager.instance.MyClient.ConnectUserId == _holdedPlayerID && !_isPause) {
                                UIGeneratorControll.temp.AddNoticeText(multiLanguageText.instance.Get("NOTICE_LOST_OILRIG"), 3f, new Vector2(Screen.width / 2, Screen.height / 2), true);

                                gameObject.SendMessage("LostBuilding", null, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }

                    break;
            }

		}
		
		SecrhRange();

    }
	
	public void SecrhRange(){
		if(!_isNetwork){
				switch(_layer){
				case 8:             
					_ObjInRange = Physics.OverlapSphere (_myTransf.position, range,512);
					break;
				case 9:	
					_ObjInRange = Physics.OverlapSphere (_myTransf.position, range,256);
					break;
			}
				
			// In single-player mode any collider in range counts as holding, and an empty scan
			// stops progress.
			if(_ObjInRange.Length > 0){
				
				SetupHoldUI();
				
			}
			else{
				_isActiveHolding = false;
			}	
		}
		else if(_isNetwork){
            if(_isPause)
                return;
            

            // One combined mask covers the units of every side here; ownership is told apart by
            // each collider's NetworkViewOBJ owner ID.
            _ObjInRange = Physics.OverlapSphere(_myTransf.position, range,4864);
            if(_ObjInRange.Length > 0) {
                if(_holdState == HoldState.State_None) {
                     
                    
                    // On a free point, the owner of the first collider found starts holding with
                    // the bar filling.
                    GetComponent<NetworkViewOBJ>().SendSetHoldingPlayerID("Holding", _ObjInRange[0].GetComponent<NetworkViewOBJ>().myOwnerID, true);
                }
                else {
                    string rivalID = string.Empty;
                    bool rivalInRange = false, holderInRange=false;

                    // In Holded, rivalID is the first non-owner found before any owner unit, and
                    // finding an owner unit stops the loop, so any owner unit in range blocks a
                    // takeover.
                    for(int i = 0; i < _ObjInRange.Length; i++) {
                         
                        if(_holdState == HoldState.State_Holded) {
                            if(!rivalInRange && _ObjInRange[i].GetComponent<NetworkViewOBJ>().myOwnerID != _holdedPlayerID) {
                                rivalInRange = true;
                                rivalID = _ObjInRange[i].GetComponent<NetworkViewOBJ>().myOwnerID;
                            }

                            if(!holderInRange && _ObjInRange[i].GetComponent<NetworkViewOBJ>().myOwnerID == _holdedPlayerID) {
                                holderInRange = true;
                                break;
                            }
                        }
                        else if(_holdState == HoldState.State_Holding) {
                            if(_ObjInRange[i].GetComponent<NetworkViewOBJ>().myOwnerID == _holdingPlayerID) {
                                holderInRange = true;
                                break;
                            }
                        }
                    }
                    // The rival starts with isholding false, so the bar drains from its full
                    // value: with holdTime 15 it takes 15 s to reach None, after which the rival's
                    // own hold can start from zero.
                    if(rivalInRange && !holderInRange && _holdState == HoldState.State_Holded) {
                        
                        GetComponent<NetworkViewOBJ>().SendSetHoldingPlayerID("Holding", rivalID, false);
                    }
                      
                    // The holder left while other units stay: pause and request Back so the hold
                    // reverses.
                    if( !holderInRange && _holdState == HoldState.State_Holding) {
                        _isPause = true;
                        
                        GetComponent<NetworkViewOBJ>().SendSetHoldingPlayerID("Back",string.Empty, false);
                          
                    }

                }

            }
            else {
                // Nobody in range during a hold triggers the same pause and Back request once.
                if(_holdState == HoldState.State_Holding && !_isPause) {
                    _isPause = true;
                    
                    GetComponent<NetworkViewOBJ>().SendSetHoldingPlayerID("Back", string.Empty, false);
                }
            }
		}
		
	}
	
	public void Holding(string holdingID,bool isholding){
		_holdingPlayerID = holdingID;
		_isActiveHolding = isholding;
		_holdState = HoldState.State_Holding;
	}
	
	/// <summary>
	/// Toggles direction, so a filling hold starts draining and a draining one starts filling.
	/// </summary>
	public void Back() {
        _isActiveHolding = !_isActiveHolding;
    }
	
	/// <summary>
	/// Records the new owner, colours the bar with the owner's team colour and decides from the
	/// friend list and the local user whether to reveal fog. It then clears the pause and enters
	/// Holded.
	/// </summary>
	public void SetHoldedName(string holdedID, bool isholded){

        _holdedPlayerID = holdedID;

        _isActiveHolded = isholded;
		
		if(_holdUI.GetComponent<UnityEngine.UI.Image>().fillAmount != 1) {
            _holdUI.SetFillAount(1);
            _holdUI.TColor(YaHooNetworkManager.instance.teamColor[holdedID]);
        }

        _holdUI.TColor(YaHooNetworkManager.instance.teamColor[holdedID]);


        bool isFriendly = false;

        for(int i = 0; i < YaHooNetworkManager.instance.FriendsID.Count; i++) {
            if(YaHooNetworkManager.instance.FriendsID[i] == holdedID) {
                isFriendly = true;
            }
        }

		// Only the owner's own client sends CaptureBuilding; friendly clients just get the notice
		// and the fog reveal.
		if(YaHooNetworkManager.instance.MyClient.ConnectUserId == holdedID){
            isFriendly = true;
			gameObject.SendMessage("CaptureBuilding", null, SendMessageOptions.DontRequireReceiver);
		}

		if(isFriendly) {
            UIGeneratorControll.temp.AddNoticeText(multiLanguageText.instance.Get("NOTICE_CAPTURE_OILRIG"), 3f, new Vector2(Screen.width / 2, Screen.height / 2), true);
			_fowRev.enabled = true;
		}
		else{
			_fowRev.enabled = false;
		}
		_isPause = false;
        _holdState = HoldState.State_Holded;
	}
	
	/// <summary>
	/// Called on every single-player step with units in range; the UI is created only once.
	/// </summary>
	public void SetupHoldUI(){
		if(_holdUI== null){
			_holdUI = UIGeneratorControll.temp.AddNewHoldUI(_myTransf.position).GetComponent<HoldUI>();		
		}
		_isActiveHolding = true;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere (transform.position, range);
	}
}
