/*
 * Shows a queued tech level-up banner. Each SetData call plays a voice clip and then either starts
 * the animation with that node's name and subtitle or, if a banner is already showing, queues
 * them. The two lists hold the showing entry at index 0 followed by queued ones, and _count tracks
 * how many are waiting. Update moves to the next entry each time "LevelUpUI" reaches 95%.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TechLevelUpUIEffect : MonoBehaviour {
    public Text noticeText;

    public Text noticeSubText;

    private bool _isActive;

    private Animator _myAnim;

    private bool _isLevelUp = false;

    private int _count = 0;

    private List<string> _noticeTextList = new List<string>();

    private List<string> _noticeSubTextList = new List<string>();

    public TechLevelUpUIEffect()
    {
    }

    public void SetData(string nodeID,string subText)
    {
        musicPlaylist.instance.PlayVoiceByName("Tech_levelUp", false);
        if (_myAnim == null)
        {
            _myAnim = GetComponent<Animator>();
        }
        // While active, the entry is only queued. For example, three quick calls show the first
        // node and leave _count at 2 with three entries in each list.
        if (_isActive)
        {
            _count++;

            _noticeTextList.Add(nodeID);
            _noticeSubTextList.Add(subText);
        }
        else
        {
            _isActive = true;
            noticeText.text = multiLanguageText.instance.GetUatName(nodeID);
            noticeSubText.text = subText;
            _noticeTextList.Add(nodeID);
            _noticeSubTextList.Add(subText);
            _myAnim.SetBool("isOn", true);
        }

    }

    void Update()
    {
        if (_isActive)
        {
            AnimatorStateInfo info = _myAnim.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("LevelUpUI") && info.normalizedTime >= 0.95f && !_isLevelUp)
            {
                _myAnim.SetTrigger("Trigger_Back");
                if (_count == 0)
                {
                    _myAnim.SetBool("isOn", false);
                    _count = 0;
                    _isLevelUp = false;
                    _isActive = false;
                    _noticeTextList.Clear();
                    _noticeSubTextList.Clear();
                }
                else
                {
                    _count--;
                    _myAnim.SetBool("isOn", true);
                    // Dropping the finished entry at index 0 makes the next queued one index 0,
                    // and that entry is then shown.
                    _noticeTextList.Remove(_noticeTextList[0]);
                    _noticeSubTextList.Remove(_noticeSubTextList[0]);
                    noticeText.text = multiLanguageText.instance.GetUatName(_noticeTextList[0]);
                    noticeSubText.text = _noticeSubTextList[0];
                }
                // Marks this pass as handled so later frames of the same state do nothing; the
                // flag clears once the animator leaves "LevelUpUI".
                _isLevelUp = true;
            }
            else if (!info.IsName("LevelUpUI") && _isLevelUp)
            {
                _isLevelUp = false;
            }
        }
    }
}
