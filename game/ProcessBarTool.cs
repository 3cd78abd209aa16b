/*
 * Drives a horizontal progress bar by setting the slider's width to a fraction of this object's
 * own width. The change is either immediate or eased over two seconds, and the bar is clamped at
 * full width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessBarTool : MonoBehaviour {    
    public RectTransform processBarSlider;
    public Text processText;
    private float _processLength;
    private float _currentLength;
    private bool _isFade;
    private float _currentFadeTime;
    private float _fadeTime = 2f;

    void Awake() {
        // The full bar length is this object's width; SetSliderValue reads it again if it is still
        // 0 here.
        _processLength = GetComponent<RectTransform>().sizeDelta.x;       
    }

    public void SetProcessText(string pText) {
        processText.text = pText;
    }

    public void SetSliderValue(float sliderValue,bool isFade) {
        if (_processLength == 0f) {
            _processLength = GetComponent<RectTransform>().sizeDelta.x;
        }
        _isFade = isFade;
        // sliderValue is a fraction of the full length: with a width of 400, a value of 0.25 gives
        // 100.
        _currentLength = sliderValue * _processLength;
        if (!_isFade) {
            processBarSlider.sizeDelta = new Vector2(_currentLength,processBarSlider.sizeDelta.y);               
        }
        else {
            _currentFadeTime = 0;
        }   
    }

    void Update() {
        if (_isFade) {
            if (_currentFadeTime >= _fadeTime) {
                processBarSlider.sizeDelta = new Vector2(_currentLength, processBarSlider.sizeDelta.y);
                _isFade = false;
            }
            else {
                _currentFadeTime += Time.deltaTime;
                // Each frame lerps from the already-moved width with a growing t, so the bar
                // closes in faster than linearly. It snaps to the target once two seconds have
                // passed.
                processBarSlider.sizeDelta = new Vector2(Mathf.Lerp(processBarSlider.sizeDelta.x,_currentLength,_currentFadeTime / _fadeTime),processBarSlider.sizeDelta.y);
            }
        }
        // Keeps the slider from ever exceeding the full length.
        if (processBarSlider.sizeDelta.x >= _processLength) {
            processBarSlider.sizeDelta = new Vector2(_processLength,processBarSlider.sizeDelta.y);
        }
    }

}
