/*
 * Moves a pooled shell straight to a point set by setTargetFire. On impact it spawns an effect
 * when one is set and deals area damage through GameEventHandle. An ordinary shell then
 * deactivates at once, while a burning shell stays for ten seconds dealing repeated damage.
 * setTargetFire must run to start the flight, and setGrenadeType can change speed, damage and
 * effect beforehand. seTexplosionEnd deactivates rather than destroys, so the object can be
 * reused.
 */
using UnityEngine;
using PathologicalGames;

public class Cannonball : MonoBehaviour {

    Vector3 targetPos;
    public float flightSpeed = 1;
    float damage = 10;
    float range = 10;
	public GameObject explosion;
    public GameObject burning;
    bool isflight = false;
    ShellType myShellType;
    
    private int _myLayer;

	void Start () {
        
	}

	// Update is called once per frame
	void Update () {
        if (isflight) {

            transform.Translate(0,0,Mathf.Min(flightSpeed * Time.deltaTime, Vector3.Distance(transform.position, targetPos)));
            // Impact counts within 1 unit of the target; a frame step stops at the target, so it
            // cannot jump across that window.
            if (Vector3.Distance(transform.position, targetPos) < 1)
            {
                if (explosion)
                {
                    switch (myShellType)
                    {
                        case ShellType.OrdinaryBomb:
                            PoolManager.Pools["Particles"].Spawn(explosion, transform.position, Quaternion.identity);
                            break;
                        case ShellType.BurningBomb:
                            PoolManager.Pools["Particles"].Spawn(burning, transform.position, Quaternion.identity);
                            break;
                    }
                }

                // Bullet type 5 selects the circular hit: each target within 3 units takes damage
                // divided by its distance (at least 1), on the mask derived from the layer passed
                // to setTargetFire.
                GameEventHandle.instance.Damage(5, damage, string.Empty, 0, "building", transform.position, 3, _myLayer);

                switch (myShellType)
                {
                    case ShellType.OrdinaryBomb:
                        seTexplosionEnd();
                        break;
                    case ShellType.BurningBomb:
                        // Clearing isflight keeps the following frames from hitting again. The
                        // burning shell stays until seTexplosionEnd at 10 s, and continueToHurt
                        // runs every 2 s starting at 2 s.
                        isflight = false;
                        Invoke("seTexplosionEnd", 10);
                        InvokeRepeating("continueToHurt", 2, 2);
                        break;
                }
               
            }
        }
	}
    public void setTargetFire(Vector3 targetPos,float damage,float range,int layer,ShellType shellType = ShellType.OrdinaryBomb)
    {
        myShellType = shellType;
        this.damage = damage;
        this.range = range;
        this.targetPos = targetPos;
        _myLayer = layer;
        transform.LookAt(targetPos);
        isflight = true;
    }
    //设置特殊炮弹类型飞行速度、伤害、爆炸效果
    public void setGrenadeType(float flightSpeed, float damage,GameObject explosive)
    {
        this.flightSpeed = flightSpeed;
        this.damage = damage;
        this.explosion = explosive;
    }
    public void seTexplosionEnd()
    {
        gameObject.SetActive(false);
        isflight = false;
    }

    public void continueToHurt()//持续伤害
    {
        Collider[] col;
        if (tag == "fBuilding")
            col = Physics.OverlapSphere(transform.position, range, 8704);
        else
            col = Physics.OverlapSphere(transform.position, range, 4352);
        foreach (var item in col)
        {
            var distance = Vector3.Distance(transform.position, item.transform.position);
            // Damage falls off as damage/distance with distance floored at 1, e.g. 10 damage at 4
            // units gives 2.5, and anything within 1 unit takes the full 10.
            if (distance < 1) distance = 1;
            // Colliders without a unitManager are treated as buildings.
            if (item.gameObject.GetComponent<unitManager>())
            {
                item.gameObject.GetComponent<unitManager>().takeDamage(damage/distance);
            }
            else
            {
                item.gameObject.GetComponent<building>().takeDamage(damage/distance);
            }
        }
    }
}
