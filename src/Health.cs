/*
 * Tracks hit points for a player or enemy and routes incoming hits. Awake finds optional enemy and
 * player components; when a shield, synced player health or hit relay is present, hits are
 * forwarded to it and this component turns itself off. Otherwise TakeHit lowers health and shows a
 * bar and a pooled hit number, and the managed update detects zero health, spawns a drop,
 * explosion and wreck, and despawns the object after a short delay.
 */
using Lean;
using UnityEngine;
using UnityEngine.UI;

public partial class Health : MonoBehaviour, IManagedUpdated {
    
    public float health = 1000f;
    public float maxHealth = 1000f;
    private float healthShowTime = 1f;
    public bool alive;
    [SerializeField] private Image healthDisplayImage;
    private Collider myCollider;
    private EnemyTank enemyTank;
    private EnemyInfantry enemyInfantry;
    private EnemyWalker enemyWalker;
    private SendHitMessage sendHitMessage;
    private Player_SyncHealth playerSyncHealth;
    private Shield playerShield;
    public Enemy_Spawner parent;
    [SerializeField] private bool despawnOnDead = true;
    [SerializeField] private FaceCameraHit faceCameraHit;
    [SerializeField] private Vector3 HitIndicatorOffset;
    [SerializeField] private GameObject UI, dropBonus, explosion, deadModel, aliveModel;
    /// <summary>
    /// Cleared at the start of each managed update; while enabled, only the first Hit in a frame is
    /// applied.
    /// </summary>
    private bool hitThisFrame;

    private void Awake() {
        if (null != GetComponent<EnemyTank>()) {
            enemyTank = GetComponent<EnemyTank>();
        }
        if (null != GetComponent<EnemyInfantry>()) {
            enemyInfantry = GetComponent<EnemyInfantry>();
        }
        if (null != GetComponent<EnemyWalker>()) {
            enemyWalker = GetComponent<EnemyWalker>();
        }
        if (null != GetComponent<Player_SyncHealth>()) {
            playerSyncHealth = GetComponent<Player_SyncHealth>();
            // Disabling in Awake means OnEnable does not run, so the component is not registered
            // for managed updates and Hit skips the once-per-frame check.
            enabled = false;
        }
        if (null != GetComponent<Shield>()) {
            playerShield = GetComponent<Shield>();
            enabled = false;
        }
        if (null != GetComponent<SendHitMessage>()) {
            sendHitMessage = GetComponent<SendHitMessage>();
            enabled = false;
        }
    }

    private void Start() {
        if (null != gameObject.GetComponent<Collider>()) {
            myCollider = gameObject.GetComponent<Collider>();
        }
    }

    private void OnEnable() {
        ManagedUpdate.Instance.Register(this);
        // Every enable, including reuse from the pool, restores full health and hides the bar.
        ResetHealth();
        HideHealth();
    }
    
    private void OnDisable() {
        ManagedUpdate.Instance.Unregister(this);
    }
    
    public void ManageUpdate() {

        hitThisFrame = false;
        // Destroyed runs before alive is updated, so on the first update at zero health alive is
        // still true and the death effects fire once; later updates see alive false.
        if (health <= 0) {
            Destroyed();
        }
        // The collider is kept on while alive and off while dead, so dead objects stop taking
        // hits.
        if (health > 0) {
            if (myCollider != null) {
                if (!myCollider.enabled) {
                    myCollider.enabled = true;
                }
            }
            alive = true;
        }
        else {
            if (myCollider != null) {
                if (myCollider.enabled) {
                    myCollider.enabled = false;
                }
            }
            alive = false;
        }
    }

    private void Kill() {
    }
    
    /// <summary>
    /// Order of precedence is shield, then synced player health, then the hit relay, and each one
    /// consumes the hit. Only when none exist does local health drop, and every enemy script
    /// present is notified as well.
    /// </summary>
    public void Hit (float hitAmount) {
        if (enabled) {
            if (hitThisFrame) {
                return;
            }
        }
        hitThisFrame = true;
        if (null != playerShield) {
            playerShield.Hit(hitAmount);
            return;
        }
        if (null != playerSyncHealth) {
            playerSyncHealth.TakeHit(hitAmount);
            return;
        }
        if (null != sendHitMessage) {
            sendHitMessage.Hit(hitAmount);
            return;
        }
        TakeHit(hitAmount);
        if (null != enemyTank) {
            enemyTank.Hit(hitAmount);
        }
        if (null != enemyInfantry) {
            enemyInfantry.Hit(hitAmount);
        }
        if (null != enemyWalker) {
            enemyWalker.Hit(hitAmount);
        }
    }
    
    public void TakeHit(float hitAmount) {
        health -= hitAmount;
        // The bar is shown, a delayed call is scheduled healthShowTime (1 s) later, and the fill
        // reflects the remaining fraction: 250 of 1000 gives 0.25.
        if (UI != null && alive) {
            UI.SetActive(true);
            Invoke(StaticStrings.Strings.HideHealth, healthShowTime);
            healthDisplayImage.fillAmount = health / maxHealth;
        }
        if (alive) {
            // Hit numbers spawn from the pool at the offset point with up to 0.1 units of random
            // jitter; faceCameraHit must be assigned.
            FaceCameraHit hitIndicator = LeanPool.Spawn(faceCameraHit.gameObject, transform.position + HitIndicatorOffset + (Random.insideUnitSphere * 0.1f), Quaternion.identity).GetComponent<FaceCameraHit>();
            hitIndicator.HitAmount(hitAmount.ToString());
        }
    }

    public void ResetHealth() {
        health = maxHealth;
    }

    private void HideHealth() {
        if (UI != null) {
            UI.SetActive(false);
        }
    }

    private void Destroyed() {
        
        // The alive guard keeps the death effects from repeating on later updates.
        if (alive) {
            
            if (myCollider != null) {
                myCollider.enabled = false;
            }
            
            // A bonus spawns when drop is true: half the time, or always once respawns exceed
            // 4.
            bool drop = Random.value > .5f;
            // Once more than four respawns have occurred, the bonus always drops.
            if (Stage_Clear.stageClear.respawns > 4) {
                drop = true;
            }
            if ((dropBonus != null) && (drop)) {
                LeanPool.Spawn(dropBonus, transform.position + new Vector3(0, 0.1f, 0), Quaternion.identity);
            }
            if (explosion != null) {
                LeanPool.Spawn(explosion, aliveModel.transform.position + new Vector3(0,0.1f,0), Quaternion.identity);
            }
            if (deadModel != null) {
                LeanPool.Spawn(deadModel, aliveModel.transform.position, aliveModel.transform.rotation);
            }
            // Sends the message named by StaticStrings.Strings.Kill to components on this object,
            // then schedules a call 0.1 s later.
            SendMessage(StaticStrings.Strings.Kill);
            Invoke(StaticStrings.Strings.DestroyMe, 0.1f);
        }
    }

    /// <summary>
    /// Notifies the spawner, returns the object to the pool when despawnOnDead is set, and hides
    /// the bar.
    /// </summary>
    private void DestroyMe() {
        if (parent != null) {
            parent.EnemyDestroyed();
        }
        if (despawnOnDead) {
            LeanPool.Despawn(this);
        }
        HideHealth();
    }
}
