/*
 * Draws a minimap over the screen with immediate-mode GUI: friendly units become green dots,
 * enemies the fog lets through become red dots, hold points become yellow squares and the main
 * camera becomes an outlined rectangle. Start measures the image's on-screen size and bottom-left
 * corner once. Every later mapping, including ConverPosition and ClickMiniMap, scales world x and
 * z by that size over worldMapWidth and worldMapHeight.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapNew : MonoBehaviour
{
    public GameObject canvas2DObj= null;
    public Transform mainCameraParent;
    /// <summary>
    /// Objects tagged "wp" are gathered only once, in Start, so any spawned later are never drawn.
    /// </summary>
    private GameObject[] _oilRefinery;
    
    private Image _myImage;

    private Texture2D unitColor;
    private Vector3 gPos;
    private Rect unitPos;
    private Texture2D yellowTexture;
    private Texture2D redTexture;
    private Texture2D greenTexture;
    private Vector3 _startPos;
    private float _miniMapWidth;
    private float _miniMapHeight;
    private Texture2D _cameraViewPiot;
    public int worldMapWidth = 300;
    public int worldMapHeight = 300;	

    void Start()
    {
        if (canvas2DObj == null)
        {
            canvas2DObj = GameObject.Find("Canvas2D");
        }
        mainCameraParent = GameObject.Find("Camera").transform;
        _myImage = GetComponent<Image>();
        _miniMapWidth = _myImage.rectTransform.rect.width * canvas2DObj.transform.localScale.x;
        _miniMapHeight = _myImage.rectTransform.rect.height * canvas2DObj.transform.localScale.y;
        _oilRefinery = GameObject.FindGameObjectsWithTag("wp");
        yellowTexture = makeColor(1.0f, 1.0f, 0.0f, 1.0f);
        redTexture = makeColor(1.0f, 0.0f, 0.0f, 1.0f);
        greenTexture = makeColor(0.0f, 1.0f, 0.0f, 1.0f);
        _cameraViewPiot = createCameraViewTexture(20, 20);
        // The image's position is its centre, so subtracting half the size gives the bottom-left
        // corner that every mapping uses as its origin.
        _startPos = new Vector3(transform.position.x - _miniMapWidth / 2, transform.position.y - _miniMapHeight / 2, 0);
    }

    void OnGUI()
    {
        // OnGUI is also called for layout and input events, and Graphics.DrawTexture belongs in
        // the repaint event.
        if (Event.current.type.Equals(EventType.Repaint))
        {
            foreach (GameObject unit in manager.temp.units)
            {
                gPos = unit.transform.position;
                // Maps world units to minimap pixels. With worldMapWidth 300 and a 150-pixel map,
                // x = 100 gives 50, and the cast truncates.
                int rectPosX = (int)(gPos.x / (worldMapWidth)* _miniMapWidth);
                int rectPosZ = (int)(gPos.z / (worldMapHeight) * _miniMapHeight);

                if (unit.tag == "Player" || unit.tag == "fBuilding")
                {
                    // GUI coordinates run down from the top of the screen, so y is flipped with
                    // Screen.height. The -1 centres the 3x3 dot on the point.
                    unitPos = new Rect(_startPos.x + rectPosX - 1, Screen.height - _startPos.y - rectPosZ -1, 3, 3);
                    unitColor = greenTexture;
                    Graphics.DrawTexture(unitPos, unitColor);
                }
                else if (unit.tag == "npc" || unit.tag == "eBuilding")
                {
                    // Enemies are drawn only while FOWRenderers reports them visible. Tags other
                    // than the four checked are never drawn.
                    if (unit.GetComponent<FOWRenderers>().isVisible)
                    {
                        unitPos = new Rect(_startPos.x + rectPosX - 1, Screen.height - _startPos.y - rectPosZ - 1, 3, 3);
                        unitColor = redTexture;
                        Graphics.DrawTexture(unitPos, unitColor);
                    }
                }
            }
            if (_oilRefinery != null)
            {
                for (int i = 0; i < _oilRefinery.Length; i++)
                {
                    if (_oilRefinery[i].name.Contains("HoldPoint"))
                    {
                        gPos = _oilRefinery[i].transform.position;
                        int wRectPosX = (int)(gPos.x / (worldMapWidth) * _miniMapWidth);
                        int wRectPosZ = (int)(gPos.z / (worldMapHeight) * _miniMapHeight);

                        unitPos = new Rect(_startPos.x+wRectPosX - 2, Screen.height - _startPos.y - wRectPosZ - 2, 5, 5);
                        unitColor = yellowTexture;
                        Graphics.DrawTexture(unitPos, unitColor);
                    }
                }
            }

            gPos = Camera.main.gameObject.transform.position;
            int viewRectPosX = (int)(gPos.x / (worldMapWidth) * _miniMapWidth);
            int viewRectPosZ  = (int)(gPos.z / (worldMapHeight) * _miniMapHeight);
            // The rectangle is a fifth of the minimap wide and a seventh high and is centred on
            // the camera's x. Its bottom edge sits at the camera's z, so it reaches toward higher
            // z.
            Rect cameraViewPot = new Rect(_startPos.x+viewRectPosX - (_miniMapWidth/10), Screen.height - _startPos.y - viewRectPosZ - (_miniMapHeight / 7), _miniMapWidth / 5, _miniMapHeight / 7);
            GUI.DrawTexture(cameraViewPot, _cameraViewPiot);
        }    
    }

    public Rect ConverPosition(float posX, float posZ, int length)
    {
        int rectPosX = (int)(posX / (worldMapWidth) * _miniMapWidth);
        int rectPosZ = (int)(posZ / (worldMapHeight) * _miniMapHeight);
        // length / 2 is integer division, so length 5 shifts the square by 2 and centres it on the
        // point.
        return new Rect(_startPos.x + rectPosX - (length / 2), Screen.height - _startPos.y - rectPosZ - (length / 2), length, length);
    }

    public void ClickMiniMap()
    {
        Vector3 screenPos = Input.mousePosition;
        Vector3 screenNewPos = new Vector3(screenPos.x - _startPos.x, screenPos.y - _startPos.y, 0);
        // Input.mousePosition already starts at the bottom, so no flip is needed. The result is
        // scaled back to world units and keeps the rig's height; a click 100 pixels into a
        // 200-pixel map of width 300 gives x = 150.
        screenNewPos = new Vector3(screenNewPos.x / _miniMapWidth * worldMapWidth, mainCameraParent.position.y, screenNewPos.y / _miniMapHeight * worldMapHeight - 20);

        // Clamps the target. With the default size of 300, x above 264 becomes 262 and x below 36
        // becomes 38; z above 250 becomes 248 and z below 5 becomes 1.
        if (screenNewPos.x > worldMapWidth - 36)
        {
            screenNewPos.x = worldMapWidth - 38;
        }
        if (screenNewPos.x < 36)
        {
            screenNewPos.x = 38;
        }
        if (screenNewPos.z > worldMapHeight - 50)
        {
            screenNewPos.z = worldMapHeight - 52;
        }
        if (screenNewPos.z < 5)
        {
            screenNewPos.z = 1;
        }
        mainCameraParent.position = new Vector3(screenNewPos.x, mainCameraParent.position.y, screenNewPos.z);
    }

    private Texture2D makeColor(float R, float G, float B, float A)
    {
        // A single-pixel texture, which DrawTexture stretches over any rect; Apply uploads the
        // pixel.
        Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        texture.SetPixel(0, 0, new Color(R, G, B, A));
        texture.Apply();
        return texture;
    }

    private Texture2D createCameraViewTexture(int w, int l)
    {
        // At the 20x20 size used here, the edge pixels are white and the inside is fully
        // transparent, which gives an outline.
        Texture2D texture = new Texture2D(w, l, TextureFormat.ARGB32, false);
        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < l; y++)
            {
                if (y == 0 || y == l - 1 || x == 0 || x == l - 1)
                {
                    texture.SetPixel(x, y, Color.white);
                }
                else
                {
                    texture.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0));
                }
            }
        }
        texture.Apply();
        return texture;
    }
}
