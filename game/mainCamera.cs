/*
 * Drives the main camera: tap and click selection, unit commands, scripted camera pans, optional
 * terrain height following, and GL-drawn health bars for buildings. EasyTouch taps go to
 * On_SimpleTap, which either selects something through the selectedManager singleton or, when
 * units are selected, issues attack or formation-move orders, either locally or through
 * NetworkViewOBJ depending on the game type. CameraMovePath loads a path that Update walks by
 * lerping the parent rig, pausing at each point, then calling back. The two selection flags follow
 * selectedManager's list and are cleared in Update once it empties. OnPostRender draws bars from
 * glBuildings with a material built in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class mainCamera : MonoBehaviour
{

    /// <summary>
    /// Static handle set in Awake; the most recently awakened camera wins.
    /// </summary>
    public static mainCamera temp;

    /// <summary>
    /// Switches On_SimpleTap between selection mode (false) and command mode (true).
    /// </summary>
    private bool objectSelected = false;
    private bool tUnitSelected = false;                                               //popup info


    public float zOffset;

    public GameObject startPoint;

    public float heightAboveGround = 10.0f;         // How high above the center camera position
    /// <summary>
    /// Subtracted from the start point's Z when Start and ReStart place the camera rig.
    /// </summary>
    public float angleOffset = 10.0f;

    public bool enableMouseClicks = true;

    private float unitScreenSize = 10;                  // Screen size of one unit

    private Material mat;
    /// <summary>
    /// Each entry is read by OnPostRender as [0] centre, [1] size (x width, y height, z depth) and
    /// [2].x a health value that the colour ramps treat as running from 0 to 1.
    /// </summary>
    public List<Vector3[]> glBuildings = new List<Vector3[]>();

    /// <summary>
    /// Move-order cooldown in seconds, counted down in FixedUpdate; a move needs it at or below
    /// zero and resets it to 0.2.
    /// </summary>
    private float _lastMoveTime;
    private Vector3 touchpostion;
    private RaycastHit TouchHit;
    public delegate void EventHandler();

    /// <summary>
    /// Rig position when the path began, used as the target of the optional return leg.
    /// </summary>
    private Vector3 _cameraLastPosition = Vector3.zero;
    /// <summary>
    /// Start of the current lerp leg; reset at each new target so the lerp runs from where the rig
    /// actually is.
    /// </summary>
    private Vector3 _cameraStartMovePosition = Vector3.zero;
    private Vector3 _cameraTargetPosition = Vector3.zero;
    private Transform _cameraParent;
    private Vector3[] _movePathpoint;
    private int _currentPathPoint = 0;
    /// <summary>
    /// Seconds one leg of the lerp takes; _cameraStayTime is the pause at each point.
    /// </summary>
    private float _cameraMoveTime = 2f;
    private float _cameraStayTime = 1f;
    private bool _isMoveCamera;
    private bool _needReturnLastPos;
    /// <summary>
    /// Called with "OK" once the path (and return leg, if requested) is finished.
    /// </summary>
    private CallBackSingle _overCallback;
    private float _currentTime;
    public bool IsMoveCamera
    {
        get { return _isMoveCamera; }
    }

    public event EventHandler touchObj;

    private void TouchObj()
    {
        if(touchObj != null)
        {
            touchObj();
        }
    }

    void Awake()
    {
        temp = this;
        // Path moves are applied to the parent rig, while FixedUpdate's height following moves
        // this transform, so the two do not overwrite each other.
        _cameraParent = transform.parent;
        _myTransf = transform;
    }

    /// <summary>
    /// Sets fog-of-war colours on this camera and on the camera tagged "mmCamera", places the rig
    /// at "PlayerBornPos" in single-player when no start point was assigned, measures
    /// unitScreenSize for the gui, and builds the bar material.
    /// </summary>
    void Start()
    {
        FOWEffect fow = gameObject.GetComponent<FOWEffect>();
        fow.unexploredColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
        fow.exploredColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        fow = GameObject.FindGameObjectWithTag("mmCamera").GetComponent<FOWEffect>();
        fow.unexploredColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
        fow.exploredColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);


        TouchHit = new RaycastHit();


        if(startPoint == null && GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
        {
            startPoint = GameObject.Find("PlayerBornPos");

            // The rig goes to heightAboveGround in Y and sits angleOffset units toward negative Z
            // from the start point.
            transform.parent.position = new Vector3(startPoint.transform.position.x, heightAboveGround, startPoint.transform.position.z-angleOffset);

        }
        //camera
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit hit;
        // The screen-centre ray must hit a collider; on a miss, unitScreenSize keeps its previous
        // value and the gui is not updated.
        if(Physics.Raycast(ray, out hit))
        {
            Vector3 wPos1 = UnityEngine.Camera.main.WorldToScreenPoint(hit.point + new Vector3(1.0f, 0, 0));
            Vector3 wPos2 = UnityEngine.Camera.main.WorldToScreenPoint(hit.point - new Vector3(1.0f, 0, 0));
            // The width is the pixel distance between points one world unit either side of the hit
            // point. For example, if they project to x = 560 and x = 480, the value is 80 pixels
            // for two world units.
            unitScreenSize = wPos1.x - wPos2.x;
            gui.temp.setUnitSize(unitScreenSize);
        }

        // mat must exist before OnPostRender runs, which happens only after Start.
        createShader();
    }

    /// <summary>
    /// Repeats Start's rig placement and measurement, but only when startPoint is already set; it
    /// does not redo the fog colours or the material.
    /// </summary>
    public void ReStart()
    {
        if(startPoint != null)
        {
            transform.parent.position = new Vector3(startPoint.transform.position.x, heightAboveGround, startPoint.transform.position.z - angleOffset);
        }
        //camera
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit))
        {
            Vector3 wPos1 = UnityEngine.Camera.main.WorldToScreenPoint(hit.point + new Vector3(1.0f, 0, 0));
            Vector3 wPos2 = UnityEngine.Camera.main.WorldToScreenPoint(hit.point - new Vector3(1.0f, 0, 0));
            unitScreenSize = wPos1.x - wPos2.x;
            gui.temp.setUnitSize(unitScreenSize);
        }
    }

    void Update()
    {
        if(_isMoveCamera)
        {
            // Being within 2 units of the target counts as arrival, and the rig then waits
            // _cameraStayTime before taking the next point.
            if(Vector3.Distance(_cameraParent.position, _cameraTargetPosition) < 2f)
            {
                if(_currentTime >= _cameraStayTime)
                {
                    _currentPathPoint++;
                    _currentTime = 0f;

                    // An index equal to Length means every point has been visited: either a return
                    // leg to the original position is set up, or the walk ends. With needReturn
                    // and 3 points, indices 0 to 2 are visited, index 3 starts the return, and
                    // arriving back pushes the index to 4, which ends the walk in the next branch.
                    if(_currentPathPoint == _movePathpoint.Length)
                    {
                        if(_needReturnLastPos)
                        {
                            _cameraTargetPosition = _cameraLastPosition;
                            _cameraStartMovePosition = _cameraParent.position;
                        }
                        else
                        {
                            _isMoveCamera = false;
                            _overCallback("OK");
                        }
                    }
                    else if(_currentPathPoint > _movePathpoint.Length)
                    {
                        _isMoveCamera = false;
                        _overCallback("OK");
                    }
                    else
                    {
                        // Only the X and Z of path points are used; the rig keeps its current
                        // height.
                        _cameraTargetPosition = new Vector3(_movePathpoint[_currentPathPoint].x, _cameraParent.position.y, _movePathpoint[_currentPathPoint].z);
                        _cameraStartMovePosition = _cameraParent.position;
                    }
                }
                else
                {
                    _currentTime += Time.deltaTime;
                }
            }
            else
            {
                // The fraction is _currentTime / _cameraMoveTime, and Vector3.Lerp clamps it at 1,
                // so each leg reaches its target after _cameraMoveTime seconds at most.
                _cameraParent.position = Vector3.Lerp(_cameraStartMovePosition,
                    _cameraTargetPosition, _currentTime / _cameraMoveTime);
                if(Vector3.Distance(_cameraParent.position, _cameraTargetPosition) < 2f)
                {
                    // On arrival the timer is zeroed so the same counter can time the stay.
                    _currentTime = 0;
                }
                else
                {
                    _currentTime += Time.deltaTime;
                }
                
            }
        }


        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only cursor positions left of the gui's main-menu strip on the right edge are picked,
        // and the mask excludes layer 17 from the ray.
        if(Input.mousePosition.x < Screen.width - gui.temp.mainMenuWidth)

            if(Physics.Raycast(ray, out hit, Mathf.Infinity, ~(1 << 17)))
            {
                if(enableMouseClicks)
                {
                    if(hit.collider.tag == "Player")
                    {
                        if(Input.GetMouseButtonDown(0))
                        {
                            // Left-clicking an unselected "Player" collider replaces the whole
                            // selection with it and raises touchObj; the collider must carry a
                            // selected component.
                            if(!hit.collider.gameObject.GetComponent<selected>().isSelected)
                            {
                                selectedManager.temp.deselectAll();
                                selectedManager.temp.addObject(hit.collider.gameObject);
                                objectSelected = true;
                                tUnitSelected = true;
                                TouchObj();

                            }
                        }
                    }
                }
            }

        // The flags are cleared here when the selection is emptied by other code.
        if(tUnitSelected)
        {
            if(selectedManager.temp.objects.Count == 0)
            {
                tUnitSelected = false;
            }
        }

        if(objectSelected)
        {
            if(selectedManager.temp.objects.Count == 0)
            {
                objectSelected = false;
            }
        }
    }

    void FixedUpdate()
    {
        if(_lastMoveTime > 0)
            _lastMoveTime -= Time.fixedDeltaTime;

        // Height following casts 100 units straight down from the camera against layer 30 only and
        // keeps the camera 37 units above the hit.
        if(modifCameraPosY)
        {
            _rayDirection = Vector3.down;
            _downRay = new Ray(_myTransf.position, _rayDirection);
            if(Physics.Raycast(_downRay, out _downHit, 100f, 1 << 30))
            {
                Debug.DrawLine(_downRay.origin, _downHit.point);
                _closestPoint = _downHit.point + Vector3.up * 37f;
            }

            // On a miss, the last stored hit is reused; before any hit, that is the zero vector,
            // so Y becomes 0.
            _myTransf.position = new Vector3(_myTransf.position.x, _closestPoint.y, _myTransf.position.z);
        }
    }

    /// <summary>
    /// An already selected unit is removed and then added again, so the list ends up holding it
    /// once. The flags that unitDeselected may clear are set again right after.
    /// </summary>
    public void unitSelected(GameObject unit)
    {          //select Unit
        if(unit.GetComponent<selected>().isSelected)
        {
            unitDeselected(unit);
        }
        selectedManager.temp.objects.Add(unit);
        unit.GetComponent<selected>().isSelected = true;
        objectSelected = true;
        tUnitSelected = true;
    }

    /// <summary>
    /// Removing the last selected unit clears both flags, which returns taps to selection mode.
    /// </summary>
    public void unitDeselected(GameObject unit)
    {    //deselect Unit
        selectedManager.temp.objects.Remove(unit);
        unit.GetComponent<selected>().isSelected = false;
        if(selectedManager.temp.objects.Count == 0)
        {
            objectSelected = false;
            tUnitSelected = false;
        }
    }

    /// <summary>
    /// Draws one health bar per glBuilding in pixel space. The bar starts at the box corner v6
    /// (minimum X, maximum Y, minimum Z) and extends width × hp along world X, with a thickness of
    /// 0.7 units in Y and Z. For example, a size X of 10 and an hp of 0.4 give a bar 4 units long.
    /// The v1 to v8 corners come from centre ± half size.
    /// </summary>
    void OnPostRender()
    {
        foreach(Vector3[] towerPos in glBuildings)
        {
            Vector3 v1 = new Vector3(towerPos[0].x - towerPos[1].x/2, towerPos[0].y - towerPos[1].y/2, towerPos[0].z - towerPos[1].z/2);
            Vector3 v2 = new Vector3(towerPos[0].x - towerPos[1].x/2, towerPos[0].y + towerPos[1].y/2, towerPos[0].z - towerPos[1].z/2);
            Vector3 v3 = new Vector3(towerPos[0].x + towerPos[1].x/2, towerPos[0].y + towerPos[1].y/2, towerPos[0].z - towerPos[1].z/2);
            Vector3 v4 = new Vector3(towerPos[0].x + towerPos[1].x/2, towerPos[0].y - towerPos[1].y/2, towerPos[0].z - towerPos[1].z/2);
            Vector3 v1w = UnityEngine.Camera.main.WorldToScreenPoint(v1);
            Vector3 v2w = UnityEngine.Camera.main.WorldToScreenPoint(v2);
            Vector3 v3w = UnityEngine.Camera.main.WorldToScreenPoint(v3);
            Vector3 v4w = UnityEngine.Camera.main.WorldToScreenPoint(v4);

            Vector3 v5 = new Vector3(towerPos[0].x - towerPos[1].x/2, towerPos[0].y - towerPos[1].y/2, towerPos[0].z + towerPos[1].z/2);
            Vector3 v6 = new Vector3(towerPos[0].x - towerPos[1].x/2, towerPos[0].y + towerPos[1].y/2, towerPos[0].z + towerPos[1].z/2);
            Vector3 v7 = new Vector3(towerPos[0].x + towerPos[1].x/2, towerPos[0].y + towerPos[1].y/2, towerPos[0].z + towerPos[1].z/2);
            Vector3 v8 = new Vector3(towerPos[0].x + towerPos[1].x/2, towerPos[0].y - towerPos[1].y/2, towerPos[0].z + towerPos[1].z/2);
            Vector3 v5w = UnityEngine.Camera.main.WorldToScreenPoint(v5);
            Vector3 v6w = UnityEngine.Camera.main.WorldToScreenPoint(v6);
            Vector3 v7w = UnityEngine.Camera.main.WorldToScreenPoint(v7);
            Vector3 v8w = UnityEngine.Camera.main.WorldToScreenPoint(v8);

            v1w.z = 0;
            v2w.z = 0;
            v3w.z = 0;
            v4w.z = 0;

            v5w.z = 0;
            v6w.z = 0;
            v7w.z = 0;
            v8w.z = 0;


            float width = towerPos[1].x;
            float hp = towerPos[2].x;
            float len = 0.7f;

            GL.PushMatrix();
            GL.LoadPixelMatrix();
            mat.SetPass(0);
            // Mode 7 is Unity's GL.QUADS, so every four vertices below form one quad.
            GL.Begin(7);

            float xpos = v6.x;
            float xlong = v6.x+width*hp;
            float ypos = v6.y;
            float ythin = v6.y - len;
            float zpos = v6.z;
            float zthin = v6.z - len;

            Vector3 w1 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xpos, ypos, zpos));
            Vector3 w2 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xpos, ythin, zpos));
            Vector3 w3 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xpos, ythin, zthin));
            Vector3 w4 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xpos, ypos, zthin));

            Vector3 w5 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xlong, ypos, zpos));
            Vector3 w6 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xlong, ythin, zpos));
            Vector3 w7 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xlong, ythin, zthin));
            Vector3 w8 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(xlong, ypos, zthin));

            // Z is zeroed because LoadPixelMatrix expects pixel X and Y only.
            w1.z = 0;
            w2.z = 0;
            w3.z = 0;
            w4.z = 0;
            w5.z = 0;
            w6.z = 0;
            w7.z = 0;
            w8.z = 0;

            // The bright ramp runs green at hp 1, gold at 0.5 and red at 0. At hp 0.75, t = 1 −
            // 0.25 × 2 = 0.5, halfway from green to gold.
            if(hp > 0.5f)
            {
                GL.Color(Color.Lerp(new Color(0, 1, 0, 1), new Color(1, 0.84f, 0, 1), 1 - (hp - 0.5f) * 2));
            }
            else
            {
                GL.Color(Color.Lerp(new Color(1, 0.84f, 0, 1), new Color(1, 0, 0, 1), 1 - hp * 2));
            }
            // End cap at the bar's start (x = xpos).
            GL.Vertex(w1);
            GL.Vertex(w2);
            GL.Vertex(w3);
            GL.Vertex(w4);

            // The darker ramp for the far cap and the side face goes from dark green at hp 1 to
            // dark red at hp 0 in one step.
            GL.Color(Color.Lerp(new Color(0, 0.7f, 0, 1), new Color(0.7f, 0, 0, 1), 1 - hp));
            GL.Vertex(w5);
            GL.Vertex(w6);
            GL.Vertex(w7);
            GL.Vertex(w8);

            if(hp > 0.5f)
            {
                GL.Color(Color.Lerp(new Color(0, 1, 0, 1), new Color(1, 0.84f, 0, 1), 1 - (hp - 0.5f) * 2));
            }
            else
            {
                GL.Color(Color.Lerp(new Color(1, 0.84f, 0, 1), new Color(1, 0, 0, 1), 1 - hp * 2));
            }
            // Top face of the bar (y = ypos), lit with the bright ramp.
            GL.Vertex(w1);
            GL.Vertex(w4);
            GL.Vertex(w8);
            GL.Vertex(w5);

            GL.Color(Color.Lerp(new Color(0, 0.7f, 0, 1), new Color(0.7f, 0, 0, 1), 1 - hp));
            // Side face at z = zthin.
            GL.Vertex(w4);
            GL.Vertex(w3);
            GL.Vertex(w7);
            GL.Vertex(w8);



            GL.End();
            GL.PopMatrix();
        }
    }

    /// <summary>
    /// The material is built from shader source that uses alpha blending, no depth write and no
    /// culling, and binds vertex colour, so GL.Color values show through and the bars draw over the
    /// scene.
    /// </summary>
    void createShader()
    {
        string fogShader =
            "Shader \"Lines/Colored Blended\" {" +
            "SubShader { Pass {" +
            "     Blend SrcAlpha OneMinusSrcAlpha" +
            "     ZWrite Off Cull Off Fog { Mode Off }" +
            "     BindChannels {" +
            "      Bind \"vertex\", vertex Bind \"color\", color }" +
            "} } }";

        mat = new Material(fogShader);
    }

    /// <summary>
    /// Lets other code set or clear both selection flags in one call.
    /// </summary>
    public void groupObjects(bool isSelected)    //popup info unit
    {
        objectSelected = isSelected;
        tUnitSelected = isSelected;
    }

    /// <summary>
    /// The first selected object must be tagged "Player"; otherwise nothing happens. The tap is
    /// cast to the ground point. Chase and attack are stopped on every selected unit, but only
    /// leader units get a position. formTools is asked for one rectangle-formation slot per leader
    /// around the point, with a spacing of 6.5. For example, with 3 leaders, positions[0..2] go to
    /// the leaders in list order, either applied locally or sent over the network.
    /// </summary>
    private void TeamMoveTo(Vector3 postion)
    {
        if(selectedManager.temp.objects[0].tag == "Player")
        {
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(postion);
            Physics.Raycast(ray, out TouchHit);
            int i = 0;

            List<GameObject> soldiers = new List<GameObject>();
            foreach(GameObject unit in selectedManager.temp.objects)
            {
                if(unit.GetComponent<teamUnit>().UnitType == UnitType.UNIT_TYPE_LEADER)
                {
                    i++;
                    soldiers.Add(unit); 
                }
                unit.GetComponent<unitManager>().setIsChase(false);

                unit.GetComponent<unitManager>().stopAttack(false);
            }

            List<Vector3> pointList = formTools._instance.setFormation(i, TouchHit.point, 6.5f, 6.5f,
                FormationsType.rectangle, 5);


            Vector3[] positions = new Vector3[i];
            for(int k = 0; k<i; k++)
            {
                positions[k] = pointList[k];
            }


            i = 0;
            foreach(GameObject soldier in soldiers)
            {
                if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
                {
                    soldier.GetComponent<unitManager>().MoveToTargetPosition(positions[i]);
                    soldier.GetComponent<teamUnit>().teamController.NewCalculatePosition(positions[i]);
                }
                else if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
                {
                    soldier.GetComponent<NetworkViewOBJ>().SendTargetPosition(positions[i]);
                }
                i++;
            }
        }
    }


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled camera receives no taps.
    /// </summary>
    void OnEnable()
    {

        EasyTouch.On_SimpleTap += On_SimpleTap;
    }


    void OnDisable()
    {

        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    /// <summary>
    /// Has two modes. With a selection, a tap on a target issues orders; without one, a tap selects
    /// whatever is hit.
    /// </summary>
    private void On_SimpleTap(Gesture gesture)
    {
        if(objectSelected)
        {
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(gesture.position);
            if(!Physics.Raycast(ray, out TouchHit))
                return;

            // A visible npc, eBuilding or nEnemy becomes an attack target for every selected unit
            // when the first one is on layer 8. One target icon is shown per unit.
            if(TouchHit.collider.CompareTag("npc") || TouchHit.collider.CompareTag("eBuilding") || TouchHit.collider.CompareTag("nEnemy"))
            {

                if(TouchHit.collider.GetComponent<FOWRenderers>().isVisible)
                {
                    if(selectedManager.temp.objects.Count != 0)
                    {
                        if(selectedManager.temp.objects[0].layer == 8)
                        {
                            foreach(GameObject unit in selectedManager.temp.objects)
                            {
                                if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single)
                                {
                                    unit.GetComponent<unitManager>().attack(TouchHit.collider.gameObject, true);
                                }
                                else if(GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
                                {
                                    unit.GetComponent<NetworkViewOBJ>().SendAttackTarget(TouchHit.collider.gameObject, true);
                                }

                                UIGeneratorControll.temp.DispalyTargetIcon(TouchHit.collider.gameObject.transform.position, 1);
                            }
                        }
                    }
                    // After a visible target the tap ends here even if no order was issued. A
                    // target hidden by fog falls through and becomes a move order to that point.
                    return;
                }
            }

            // Move orders need the first selected object on layer 8 and the cooldown elapsed; the
            // icon marks the ray hit point.
            if(selectedManager.temp.objects[0].layer == 8)
            {
                if(_lastMoveTime<=0)
                {
                    _lastMoveTime = 0.2f;
                    touchpostion = gesture.position;
                    UIGeneratorControll.temp.DispalyTargetIcon(TouchHit.point, 0);

                    TeamMoveTo(touchpostion);
                }
            }
        }
        else
        {
            // A visible npc is selected when nothing is selected or the current selection is not
            // on layer 8. Buildings (visible enemy ones, or any fBuilding) are selected only when
            // nothing is selected. Any other tap, including a miss, clears the selection.
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(gesture.position);
            bool hit = Physics.Raycast(ray, out TouchHit);

            if(hit && TouchHit.collider.CompareTag("npc") && TouchHit.collider.GetComponent<FOWRenderers>().isVisible)
            {
                if(selectedManager.temp.objects.Count == 0)
                {
                    selectedManager.temp.deselectAll();
                    selectedManager.temp.addObject(TouchHit.collider.gameObject);
                    objectSelected = true;
                }
                else if(selectedManager.temp.objects.Count != 0)
                {
                    if(selectedManager.temp.objects[0].layer != 8)
                    {
                        selectedManager.temp.deselectAll();
                        selectedManager.temp.addObject(TouchHit.collider.gameObject);
                        objectSelected = true;
                    }
                }
            }
            else if(hit && (TouchHit.collider.CompareTag("eBuilding") || TouchHit.collider.CompareTag("nEnemy")) && TouchHit.collider.GetComponent<FOWRenderers>().isVisible)
            {
                if(selectedManager.temp.objects.Count == 0)
                {
                    selectedManager.temp.deselectAll();
                    selectedManager.temp.addBuilding(TouchHit.collider.gameObject);
                    tUnitSelected = false;
                }
            }
            else if(hit && TouchHit.collider.CompareTag("fBuilding"))
            {
                if(selectedManager.temp.objects.Count == 0)
                {
                    selectedManager.temp.deselectAll();
                    selectedManager.temp.addBuilding(TouchHit.collider.gameObject);
                    tUnitSelected = false;
                }
            }
            else
            {
                selectedManager.temp.deselectAll();
                objectSelected = false;
                tUnitSelected = false;
            }
        }
    }

    /// <summary>
    /// pathPoint needs at least one element, since the first target is read at once. Each new call
    /// restarts the walk from index 0 and records the current rig position for the return leg.
    /// </summary>
    public void CameraMovePath(Vector3[] pathPoint, bool needReturn, CallBackSingle overCallback)
    {
        _movePathpoint = pathPoint;
        _overCallback = overCallback;
        _cameraLastPosition = _cameraParent.position;
        _cameraStartMovePosition = _cameraParent.position;
        _isMoveCamera = true;
        _needReturnLastPos = needReturn;
        _currentTime = 0;
        _currentPathPoint = 0;
        _cameraTargetPosition = new Vector3(_movePathpoint[_currentPathPoint].x,
            _cameraParent.position.y, _movePathpoint[_currentPathPoint].z);
    }
    /// <summary>
    /// Turns on the downward height following in FixedUpdate.
    /// </summary>
    public bool modifCameraPosY = false;
    //射线
    private Ray _downRay;
    //最近的射线碰撞点
    private RaycastHit _downHit;
    //射线方向
    private Vector3 _rayDirection;
    //最近点
    private Vector3 _closestPoint;
    /// <summary>
    /// The camera's own transform, as opposed to _cameraParent, which path moves use.
    /// </summary>
    private Transform _myTransf;
}
