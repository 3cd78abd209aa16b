/*
 * Shows a tech level-up notice with the node's localized name and a fixed completion subtitle,
 * placed under the notice parent on that parent's layer. It then starts its child animator with
 * "Trigger_begin". JumpToTechTree and DestroySelf are separate actions that open the tech panel or
 * remove the notice.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reparents itself under the scene object named "GlobalNoticeParent", which must exist, otherwise
/// noticeParent is null and this throws.
/// </summary>
public class TechLevelUpGlobalNotice : MonoBehaviour {

    public Text noticeText;

    public Text noticeSubText;
    public TechLevelUpGlobalNotice()
    { }

    public void SetupData(string nodeID) 
    {
        noticeSubText.text = multiLanguageText.instance.Get("MENU_LEVELUP_COMPLETE");
        noticeText.text = multiLanguageText.instance.GetUatName(nodeID);
        GameObject noticeParent = GameObject.Find("GlobalNoticeParent");
        transform.SetParent(noticeParent.transform);
        // SetParent keeps the world transform, so resetting local values moves the notice to the
        // parent's origin at unit scale.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        gameObject.layer = noticeParent.layer;
        GetComponentInChildren<Animator>().SetTrigger("Trigger_begin");
    }

    public void JumpToTechTree()
    {
        UITechTree.instance.ShowTechAllPanel();
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
