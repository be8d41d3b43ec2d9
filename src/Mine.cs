/*
 * A networked mine. On the server, a player other than its owner entering its trigger takes damage
 * and destroys the mine, and the mine also destroys itself once its own health reaches zero. Each
 * client spawns a pooled explosion as the mine is destroyed. The owner reference is synced by
 * hand: the Networkowner setter marks dirty bit 1, OnSerialize and OnDeserialize carry it across,
 * and PreStartClient turns the network id from the initial state into a local object. A separate
 * capsule collider starts disabled and is switched by players staying in or leaving the trigger.
 */
using UnityEngine;
using UnityEngine.Networking;
using Lean;

public partial class Mine : NetworkBehaviour, IManagedUpdated
{
    public GameObject Networkowner
    {
        get
        {
            return owner;
        }
        set
        {
            // Marks dirty bit 1 so the next OnSerialize sends owner, and keeps ___ownerNetId in
            // step with the assigned object.
            base.SetSyncVarGameObject(value, ref owner, 1u, ref ___ownerNetId);
        }
    }

    void Start ()
    {
        // The capsule collider lives on mineObject, not on this object, and starts off;
        // OnTriggerExit is what first turns it on.
        capsuleCollider = mineObject.GetComponent<CapsuleCollider>();
        capsuleCollider.enabled = false;

        // Read from this object, so ManageUpdate checks the mine's own health, not a player's.
        player_health = GetComponent<Player_SyncHealth>();
    }

    void OnTriggerEnter(Collider collider)
    {
        // Server only. The owner is excluded so laying the mine does not set it off, and other
        // mines are skipped by their clone name. The hit deals 50 damage, and the Destroy then
        // leads to the client explosion in OnDestroy.
        if (isServer == true && collider.tag == "Player" && collider.gameObject != owner.gameObject && collider.name != "Mine(Clone)")
        {
            collider.gameObject.GetComponent<Player_SyncHealth>().TakeHit(50f);
            Destroy(this.gameObject);
        }
    }

    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }

    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    void OnTriggerStay(Collider collider)
    {
        // While any player is inside the trigger the capsule stays off; OnTriggerExit turns it on
        // again when a player leaves.
        if (isServer == true && collider.tag == "Player")
        {
            capsuleCollider.enabled = false;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (isServer == true && collider.tag == "Player")
        {
            capsuleCollider.enabled = true;
        }
    }

    public void ManageUpdate()
    {
        if(player_health.health <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        // The explosion is visual, so only a client spawns it; a server without a client skips it.
        if(isClient == true)
        {
            Explode();
        }
    }

    [ClientCallback]
    void Explode()
    {
        if (NetworkClient.active == false)
        {
            return;
        }

        LeanPool.Spawn(explosionPrefab, this.transform.position, this.transform.rotation);
    }

    void UNetVersion()
    {
    }
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            // Full state sends only owner, with no dirty mask, matching the initialState branch of
            // OnDeserialize.
            writer.Write(owner);
            return true;
        }
        bool wroteDirtyBits = false;
        // Bit 1 is owner's dirty flag. The mask is written once before the value, and it is still
        // written when nothing is dirty so the reader always finds one. The method returns true
        // only when owner was sent.
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.Write(owner);
        }
        if (!wroteDirtyBits)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return wroteDirtyBits;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            // Only the id is kept here because the object may not exist locally yet;
            // PreStartClient resolves it into a GameObject.
            ___ownerNetId = reader.ReadNetworkId();
            return;
        }
        // Mirrors OnSerialize: the mask comes first, then owner only when bit 1 is set.
        int dirtyBits = (int)reader.ReadPackedUInt32();
        if ((dirtyBits & 1) != 0)
        {
            owner = reader.ReadGameObject();
        }
    }

    public override void PreStartClient()
    {
        if (!___ownerNetId.IsEmpty())
        {
            Networkowner = ClientScene.FindLocalObject(___ownerNetId);
        }
    }

    public Player_SyncHealth player_health;

    CapsuleCollider capsuleCollider;

    GameObject owner;

    [SerializeField]
    GameObject mineObject;

    [SerializeField]
    GameObject explosionPrefab;

    private NetworkInstanceId ___ownerNetId;
}
