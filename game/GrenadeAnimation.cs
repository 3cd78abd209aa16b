/*
 * Runs a unit's grenade throw, either directly when offline or, in network games, as a remote
 * "CallMethod" that every client handles in NetworkGrenade. Grenade records the target and
 * ownership data and sets the animator flag. After 0.75 seconds a pooled grenade is spawned at the
 * gun, given its target and damage, and the flag is cleared.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using Utilitys;

public class GrenadeAnimation : MonoBehaviour
{
    public float damage;
    private Animator _myAnimator;
    private bool _isDamage;
    private string _grenadePref = "grenade";
    private Transform _gun;
    private Vector3 _targetPos = Vector3.zero;
    private string _ID = string.Empty;
    private bool _isNetwork;
    void Awake()
    {
        _myAnimator = GetComponent<Animator>();
        _gun = GetComponent<unitManager>().gun;
    }
    // Use this for initialization
    void Start()
    {
        if (GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network)
        {
            _isNetwork = true;
        }
    }

    public void AttackScriptMethod(Vector3 targetPos, string attackName)
    {
        if (_isNetwork)
        {
            NetworkViewOBJ netView = GetComponent<NetworkViewOBJ>();
            // Sends the target coordinates and the owner ID as four parameters; attackName is not
            // sent, so every client receives the owner ID as the grenade's ID.
            netView.MyConnection.Send("CallMethod", netView.myOwnerID, netView.networkViewID, "NetworkGrenade", targetPos.x, targetPos.y, targetPos.z, netView.myOwnerID);
        }
        else
        {
            Grenade(targetPos, true, attackName);
        }
    }

    public void NetworkGrenade(object[] param)
    {
        Vector3 pos;
        pos.x = (float)param[0];
        pos.y = (float)param[1];
        pos.z = (float)param[2];
        // Only the owning client's copy is given isDamage true; other clients play the same throw
        // with isDamage false.
        if (GetComponent<NetworkViewOBJ>().IsMine)
        {
            Grenade(pos, true, (string)param[3]);
        }
        else
        {
            Grenade(pos, false, (string)param[3]);
        }
    }

    public void Grenade(Vector3 pos, bool isDamage, string ID)
    {
        _targetPos = pos;
        _isDamage = isDamage;
        _ID = ID;
        _myAnimator.SetBool("Grenade", true);
        // The delay lets the throw animation play before the grenade appears at the gun.
        StartCoroutine(WaitFire(0.75f));
    }
    IEnumerator WaitFire(float t)
    {
        yield return new WaitForSeconds(t);
        var grenade = PoolManager.Pools["BulletPool"].Spawn(_grenadePref, _gun.position, _gun.rotation);
        if (_isNetwork)
        {
            // Same call as the offline branch except that it passes this object's networkViewID
            // where the offline one passes 0.
            grenade.GetComponentInChildren<v3missileTrajectory>().setTarget(_targetPos, damage, gameObject.layer, false, _isDamage, _ID, GetComponent<NetworkViewOBJ>().networkViewID, "building");
            _myAnimator.SetBool("Grenade", false);
        }
        else
        { 
            grenade.GetComponentInChildren<v3missileTrajectory>().setTarget(_targetPos, damage, gameObject.layer, false, _isDamage, _ID, 0, "building");
            _myAnimator.SetBool("Grenade", false);
        }
    }
}
