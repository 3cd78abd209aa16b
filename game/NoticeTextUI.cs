/*
 * Shows a floating notice label. Values set through SetupData, usually on the prefab before it is
 * cloned, are applied in Start, and the object destroys itself once lifeTime seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeTextUI : MonoBehaviour
{
	public Vector2 startPoint = Vector2.zero;
	public string textString;
	public float lifeTime;
	public bool isEffect = false;

	private Text _myText = null;
	private float _startTime = 0f;
	private Transform _myTransf;

	void Awake()
	{
		_myText = GetComponent<Text>();		
		_myTransf = transform;
	}

	// Use this for initialization
	void Start()
	{
		_myText.text = textString;
		_myTransf.position = startPoint;
		_myText.color = Color.yellow;
	}

	public void SetupData(string text, float t, Vector2 p,bool isEffect)
	{
		textString = text;
		lifeTime = t;
		startPoint = p;
        this.isEffect = isEffect;
	}


	// Update is called once per frame
	void Update()
	{
		// A lifeTime of 0 or less removes the label on its first Update.
		if (_startTime >= lifeTime)
		{
			Destroy(gameObject);
		}
		else
		{
			_startTime += Time.deltaTime;
		}

		if (isEffect)
		{			
			_myTransf.position = new Vector3(_myTransf.position.x, _myTransf.position.y + 0.5f, _myTransf.position.z);
            // Alpha falls linearly: a lifeTime of 2 with 0.5 s elapsed gives 0.75.
            _myText.color = new Color(_myText.color.r, _myText.color.g, _myText.color.b, 1 - (_startTime / lifeTime));
		}
	}
}
