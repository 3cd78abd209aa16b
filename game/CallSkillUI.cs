/*
 * Drives a skill button that counts down a cooldown, is armed by the player, and then turns a
 * touch on world layer 30 into positions handed to SkillManager. Each frame, Update adds
 * Time.deltaTime to _startTime, and once that reaches timeCycle the skill may fire; a child
 * Image's fill shows the share of cooldown still left. ReadyToFire toggles the armed state and
 * claims or releases SkillManager.CurrentCallSkill. While armed, click mode fires at the tapped
 * point, and line mode fires on release if the drag from the press point is long enough. Fire and
 * IsCD disarm the skill, and every change to _isReady is copied to gui.temp.dragFirePath.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class CallSkillUI : MonoBehaviour
{
    /// <summary>
    /// TYPE_CLICK aims with one tap, and TYPE_LINE aims with a press-drag-release; SetupData picks
    /// line mode for the two fight skills and click mode for the rest.
    /// </summary>
    public enum TriggerType
    {
        TYPE_CLICK,  
        TYPE_LINE
    }

    public enum TriggerSkillType
    {
        TYPE_FIGHTGUN,
        TYPE_FIGHTBOMB,
        TYPE_MISSLEBOMB,
        TYPE_RECOVERY,
        TYPE_EXHILARANT,
    }

    public TriggerType triggerType = TriggerType.TYPE_CLICK;
    public TriggerSkillType triggerSkillType = TriggerSkillType.TYPE_FIGHTGUN;

    /// <summary>
    /// Start picks this button's icon from here by skill type: gun 0, fight bomb 1, missile 2,
    /// recovery 3, exhilarant 4.
    /// </summary>
    public Sprite[] skillIconArray=new Sprite[4];

    /*触发类型*/
    public float timeCycle = 120f;
    /// <summary>
    /// Made active while the skill is armed and inactive otherwise; Update only toggles it when its
    /// state differs.
    /// </summary>
    public GameObject selectLightEffect;

    /*数据*/
    private float _startTime = 0f;
    /// <summary>
    /// Fill runs from 1 down to 0 as the cooldown passes, so the covered part of the button is the
    /// time still left.
    /// </summary>
    private Image _CDMask;
    private float _skillDamage = 10f;
    /// <summary>
    /// Only the exhilarant skill reads this value.
    /// </summary>
    private float _duration = 0;
    /*触发动作*/
    Vector3 _startPos = Vector3.zero;
    /// <summary>
    /// Only line mode sets this, on release, so click-mode skills pass whatever value it already
    /// holds.
    /// </summary>
    Vector3 _endPos = Vector3.zero;
    /// <summary>
    /// True from a line-mode press until its release, so a second press cannot overwrite _startPos
    /// mid-drag.
    /// </summary>
    private bool _isLine = false;

    /*状态*/
    private bool _isReady = false;
    /// <summary>
    /// Set once the cooldown has elapsed; Fire leaves it alone, and only IsCD clears it.
    /// </summary>
    private bool _canFire = false;

    /*触控*/
    Ray _ray;
    RaycastHit _rayHit;

    void Start()
    {
        // GetComponentsInChildren includes this object's own Image first, so index 1 is the first
        // Image below it in hierarchy order.
        _CDMask = gameObject.GetComponentsInChildren <Image>()[1];

        switch (triggerSkillType) {
        case TriggerSkillType.TYPE_FIGHTBOMB:
            GetComponent<Image> ().sprite = skillIconArray [1];
            break;
        case TriggerSkillType.TYPE_FIGHTGUN:
            GetComponent<Image> ().sprite = skillIconArray [0];
            break;
        case TriggerSkillType.TYPE_MISSLEBOMB:
            GetComponent<Image> ().sprite = skillIconArray [2];
            break;
        case TriggerSkillType.TYPE_RECOVERY:
            GetComponent<Image> ().sprite = skillIconArray [3];
            break;
        case TriggerSkillType.TYPE_EXHILARANT:
            GetComponent<Image> ().sprite = skillIconArray [4];
            break;


        }

    }

    void Update()
    {
        switch (triggerType)
        {
            case TriggerType.TYPE_CLICK:


                if (Input.touchCount > 0)
                {
					// Only the first touch counts, only on the frame it begins, and only when the
					// skill is both cooled down and armed.
					if (Input.GetTouch (0).phase == TouchPhase.Began && _canFire && _isReady) {

						// Taps on a selected UI element are skipped, so pressing a button does not
						// also fire the skill into the scene.
						if (!IsPointerOverGameObject (Input.GetTouch (0).fingerId)) {
							_ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
							// The mask 1 << 30 limits the ray, up to 100 units long, to layer 30
							// alone, so the layer check inside repeats that filter.
							if (Physics.Raycast (_ray, out _rayHit, 100, 1 << 30)) {
								if (_rayHit.collider.gameObject.layer == 30) {
									Debug.DrawLine (_ray.origin, _rayHit.point);
									_startPos = _rayHit.point;

									Fire (); 
								}
							}

						}
                    }
                }
                break;
            case TriggerType.TYPE_LINE:


                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began && _canFire && _isReady && !_isLine)//拖曳--获得起始位置
                    {
                        if (IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            // This break leaves the whole switch, so the release check below is
                            // skipped for this frame, while the cooldown code after the switch
                            // still runs.
                            break;
                        }
                        else
                        {
                            _ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                            if (Physics.Raycast(_ray, out _rayHit, 100, 1 << 30))
                            {
                                if (_rayHit.collider.gameObject.layer == 30)
                                {
                                    Debug.DrawLine(_ray.origin, _rayHit.point);
                                    _startPos = _rayHit.point;
                                }
                            }
                            // The drag starts even if the ray misses; in that case _startPos keeps
                            // its previous value.
                            _isLine = true;
                            break;
                        }
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Ended && _canFire && _isReady && _isLine)//结束
                    {
                        _isLine = false;
                        // Releasing over a selected UI element cancels the aim and disarms the
                        // skill.
                        if (IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            _isLine = false;
                            _isReady = false;
                            gui.temp.dragFirePath = _isReady;
                        }
                        else
                        {

                            _ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                            if (Physics.Raycast(_ray, out _rayHit, 100, 1 << 30))
                            {
                                if (_rayHit.collider.gameObject.layer == 30)
                                {
                                    Debug.DrawLine(_ray.origin, _rayHit.point);
                                    _endPos = _rayHit.point;
                                    // A drag needs more than 2 world units to count: from (0,0,0)
                                    // to (1,0,1) is about 1.41 and disarms, while to (3,0,0) it
                                    // fires. If the release ray misses, nothing fires and the
                                    // skill stays armed.
                                    if (Vector3.Distance(_startPos,_endPos)>2)
                                    {
                                        Fire();
                                    } 
                                    else
                                    {
                                        _isLine = false;
                                        _isReady = false;
                                        gui.temp.dragFirePath = _isReady;
                                    }                                   
                                }
                            }
                            
                        }
                    }
                }
                break;

        }
        if (_startTime >= timeCycle)
            _canFire = true;
        if (null != _CDMask) {
            // With timeCycle 120 and 30 seconds elapsed this gives 1 - 0.25 = 0.75.
            _CDMask.fillAmount = 1-_startTime / timeCycle;
        }
        // The time is added after the check, so _canFire becomes true on the frame after
        // _startTime reaches timeCycle.
        _startTime += Time.deltaTime;
        if (_isReady) {
            if (!selectLightEffect.activeSelf) {
                selectLightEffect.SetActive (true);
            }

        } else {
            if (selectLightEffect.activeSelf) {
                selectLightEffect.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Restarts the cooldown from zero and drops any armed or half-drawn aim.
    /// </summary>
    public void IsCD() {
        _startTime = 0f;
        _canFire = false;
        _isReady = false;
        _isLine = false;
        gui.temp.dragFirePath = _isReady;
    }

	/// <summary>
	/// Only the two fight calls pass both points; the first argument 0 or 1 tells them apart. The
	/// other skills use only the start point.
	/// </summary>
	public void Fire()
    {
		switch (triggerSkillType) {
		case TriggerSkillType.TYPE_FIGHTGUN:
			SkillManager.instance.CallFight (0,_startPos, _endPos,_skillDamage,8);
			break;
		case TriggerSkillType.TYPE_FIGHTBOMB:		
			SkillManager.instance.CallFight (1,_startPos, _endPos,_skillDamage,8);
			break;
		case TriggerSkillType.TYPE_MISSLEBOMB:		
			SkillManager.instance.CallMissle (_startPos, _skillDamage,8);
			break;
		case TriggerSkillType.TYPE_RECOVERY:		
			SkillManager.instance.CallRecovery (_startPos, _skillDamage,8);
			break;
		case TriggerSkillType.TYPE_EXHILARANT:		
			SkillManager.instance.CallExhilarant (_startPos, _skillDamage,_duration,8); 
			break;
			
			
		}
			// Firing disarms the skill but leaves _canFire set.
			_isReady = false;
			_isLine = false;
			gui.temp.dragFirePath = _isReady;
    }
    /// <summary>
    /// Returns true only when the touch is over UI and some UI object is selected; a touch over UI
    /// with nothing selected still reaches the scene.
    /// </summary>
    private bool IsPointerOverGameObject(int fingerId)
    {
        EventSystem eventSystem = EventSystem.current;
        return (eventSystem.IsPointerOverGameObject(fingerId)
            && eventSystem.currentSelectedGameObject != null);
    }

    /// <summary>
    /// Does nothing while another skill holds SkillManager.CurrentCallSkill or while cooling down.
    /// Otherwise it toggles the armed state; arming takes the slot and deselects all units, and
    /// disarming frees the slot.
    /// </summary>
    public void ReadyToFire() {
        if (null == SkillManager.instance.CurrentCallSkill || SkillManager.instance.CurrentCallSkill == this)
        {
            if(!_canFire)
            {            
                return;
            }
            _isReady = !_isReady;
            gui.temp.dragFirePath = _isReady;
            if (_isReady)
            {
                SkillManager.instance.CurrentCallSkill = this;               
                UIGeneratorControll.temp.DeselectAllUnit();
            }
            else
            {
                SkillManager.instance.CurrentCallSkill = null;
            }
        }
    }

    public void SetupData(TriggerSkillType skillType,float cycle,float damage,float duartion=0) {
        triggerSkillType = skillType;
        timeCycle = cycle;
        _skillDamage = damage;
        _duration = duartion;
        // Starting the timer at timeCycle makes the skill ready to fire on the next Update.
        _startTime = timeCycle;
        if (triggerSkillType == TriggerSkillType.TYPE_FIGHTBOMB || triggerSkillType == TriggerSkillType.TYPE_FIGHTGUN) {
            triggerType = TriggerType.TYPE_LINE;
        } else {
            triggerType = TriggerType.TYPE_CLICK;
        }
    }


}
