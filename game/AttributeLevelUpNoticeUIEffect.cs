/*
 * Plays a one-shot attribute notice animation, then hides the object. SetData gets the Animator on
 * first use, activates the object and sets "isOn". Each frame, Update checks layer 0 until
 * "AttributeLvNoticeAnim" is 95% done. It then fires "Trigger_Back", clears "isOn" and deactivates
 * the object.
 */
using UnityEngine;

public class AttributeLevelUpNoticeUIEffect : MonoBehaviour
{
    private bool _isActive;

    private Animator _myAnim;

    private bool _isLevelUp = false;

    public AttributeLevelUpNoticeUIEffect()
    { }

    public void SetData() 
    {
        if (_myAnim == null)
        {
            _myAnim = GetComponent<Animator>();
        }
        
        gameObject.SetActive(true);
        _isActive = true;
        _myAnim.SetBool("isOn", true);
    }

    void Update()
    {
        if (_isActive)
        {
            AnimatorStateInfo info = _myAnim.GetCurrentAnimatorStateInfo(0);
            // normalizedTime reaches 1 at the end of each pass, so 0.95 ends the notice shortly
            // before the first pass finishes.
            if (info.IsName("AttributeLvNoticeAnim") && info.normalizedTime >= 0.95f && !_isLevelUp)
            {
                _myAnim.SetTrigger("Trigger_Back");
                _myAnim.SetBool("isOn", false);
                _isLevelUp = false;
                _isActive = false;
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
            else if (!info.IsName("LevelUpUI") && _isLevelUp)
            {
                _isLevelUp = false;
            }
        }
    }
}
