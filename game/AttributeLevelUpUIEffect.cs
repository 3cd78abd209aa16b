/*
 * Plays an attribute level-up animation with a voice clip, replaying it once for every extra
 * request that arrives while it is showing. SetData either starts the animation or, if one is
 * already running, increments _count. Update watches for "AttributeLvAnim" near its end and then
 * either replays or shuts down. _isLevelUp stops one pass from being handled twice before the
 * animator leaves that state.
 */
using UnityEngine;

public class AttributeLevelUpUIEffect : MonoBehaviour {

    private bool _isActive;

    private Animator _myAnim;

    private bool _isLevelUp = false;

    private int _count = 0;

    public AttributeLevelUpUIEffect()
    { }

    public void SetData()
    {
        if (_myAnim == null)
        {
            _myAnim = GetComponent<Animator>();
        }
        musicPlaylist.instance.PlayVoiceByName("Tech_attributeLevelUp", true);
        gameObject.SetActive(true);
        // A call during playback queues one more pass instead of restarting. For example, two
        // extra calls leave _count at 2, giving three passes in all.
        if (_isActive)
        {
            _count++;
        }
        else
        {
            _isActive = true;
            _myAnim.SetBool("isOn", true);
        }
         
    }

    void Update()
    {
        if (_isActive)
        {
            AnimatorStateInfo info = _myAnim.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("AttributeLvAnim") && info.normalizedTime >= 0.95f && !_isLevelUp)
            {
                _myAnim.SetTrigger("Trigger_Back");
                // With _count at 0 nothing is queued, so "isOn" is cleared and the object is
                // hidden. Otherwise one queued pass is consumed and "isOn" stays set so the
                // animation runs again.
                if (_count == 0)
                {
                    _myAnim.SetBool("isOn", false);
                    _count = 0;
                    _isLevelUp = false;
                    _isActive = false;
                    if (gameObject.activeSelf)
                    {
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    _count--;
                    _myAnim.SetBool("isOn", true);
                }
                _isLevelUp = true;
                
            }
            else if (!info.IsName("AttributeLvAnim") && _isLevelUp)
            {
                _isLevelUp = false;
            }
        }
    }
}
