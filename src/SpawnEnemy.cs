/*
 * Runs a spawner that lowers a drop ship to its own local origin, has the master client spawn a
 * networked character there, and then raises the ship back to its start height. characterID lists
 * the character IDs to hand out in order, and currentIndex counts how many have been used. On the
 * master client, when no character exists and no drop is under way, ManageUpdate sends the Drop
 * RPC to every client, so the ship animation runs everywhere. After each return leg the component
 * disables itself until a Player-tagged collider stays inside its trigger.
 */
using UnityEngine;

public partial class SpawnEnemy : Photon.MonoBehaviour, IManagedUpdated
{
    [SerializeField]
    int[] characterID;
    [SerializeField]
    int currentIndex;
    [SerializeField]
    bool dropping, respawning, returning;
    [SerializeField]
    Transform dropShip;
    [SerializeField]
    GameObject characterPrefab;
    GameObject spawnedCharacter;
    PhotonView myPhotonView;
    public Vector3 resetPosition = new Vector3(0, 5, 0);
    public float speed = 1f;
    [SerializeField]
    float respawnDelay = 1f;
    /// <summary>
    /// Parks the ship hidden at resetPosition and hides this object's own renderer. An empty
    /// characterID deactivates the whole spawner at once.
    /// </summary>
    private void Awake()
    {
        respawning = false;
        myPhotonView = PhotonView.Get(this);
        dropShip.gameObject.SetActive(false);
        currentIndex = 0;
        if (characterID.Length == 0)
        {
            gameObject.SetActive(false);
        }
        gameObject.GetComponent<Renderer>().enabled = false;
        dropShip.localPosition = resetPosition;
        dropping = false;
        returning = false;
    }

    [PunRPC]
    public void Drop()
    {
        // respawning is set at once so that, during the respawnDelay wait, the master's check in
        // ManageUpdate does not send another Drop every frame.
        respawning = true;
        dropShip.localPosition = resetPosition;
        dropShip.gameObject.SetActive(true);
        returning = false;
        // Invoked by method name, so renaming StartDrop breaks the call silently.
        Invoke("StartDrop", respawnDelay);

    }

    void StartDrop()
    {
        dropping = true;
    }




    private void OnEnable()
    {
        ManagedUpdate.Instance.Register(this);
    }
    private void OnDisable()
    {
        ManagedUpdate.Instance.Unregister(this);
    }

    public void ManageUpdate()
    {
        if (currentIndex >= characterID.Length)
        {
            gameObject.SetActive(false);
        }
        if (dropping || returning || respawning)
        {
            if (dropping)
            {
                // Each Lerp by Time.deltaTime * speed closes a fixed share of the remaining gap.
                // For example, speed 1 at 60 fps moves about 1/60 of the gap per frame, so the
                // ship slows near the target and never lands exactly, which is why the checks
                // below use a 0.01 tolerance.
                dropShip.localRotation = Quaternion.Lerp(dropShip.localRotation, transform.localRotation, Time.deltaTime * speed);
                dropShip.localPosition = Vector3.Lerp(dropShip.localPosition, new Vector3(0, 0, 0), Time.deltaTime * speed);
            }
            if (returning)
            {
                dropShip.localRotation = Quaternion.Lerp(dropShip.localRotation, Quaternion.identity, Time.deltaTime * speed);
                dropShip.localPosition = Vector3.Lerp(dropShip.localPosition, resetPosition, Time.deltaTime * speed);
            }
            if (dropping)
            {
                // Every client reaches this point, but SpawnNewEnemy acts only on the master.
                // Flipping to returning sends the ship back up from the next frame.
                if (dropShip.localPosition.y < .01f)
                {
                    SpawnNewEnemy();
                    dropping = false;
                    respawning = false;
                    returning = true;
                }
            }
            if (returning)
            {
                // Disabling the component triggers OnDisable, which unregisters it, so
                // ManageUpdate and the master's respawn check stop until OnTriggerStay re-enables
                // it.
                if (dropShip.localPosition.y > resetPosition.y - .01f)
                {
                    returning = false;
                    dropShip.gameObject.SetActive(false);
                    enabled = false;
                }
            }
        }
        else
        {
            dropShip.gameObject.SetActive(false);
        }

        if (PhotonNetwork.isMasterClient && PhotonNetwork.inRoom)
        {
            // A destroyed character compares equal to null under Unity's overloaded ==, so a
            // killed enemy triggers the next drop.
            if (spawnedCharacter == null && !respawning)
            {
                myPhotonView.RPC("Drop", PhotonTargets.All);
            }
        }


    }

    public void SpawnNewEnemy()
    {
        if (PhotonNetwork.isMasterClient && PhotonNetwork.inRoom)
        {
            // The prefab is looked up by name, so its name must be loadable by PhotonNetwork.
            // spawnedCharacter is set only on the master.
            spawnedCharacter = PhotonNetwork.InstantiateSceneObject(characterPrefab.name, transform.position, transform.rotation, 0, null);
            Invoke("SelectCharacter", .02f);
        }
    }

    void SelectCharacter()
    {
        // Reads the ID, then advances. For example, with {3, 7} the first spawn gets 3 (index 1)
        // and the second gets 7 (index 2), after which ManageUpdate deactivates the spawner.
        spawnedCharacter.GetComponent<MechCharacterStats>().SelectCharacter(characterID[currentIndex]);
        currentIndex++;
    }
    /// <summary>
    /// Unity still sends trigger messages to a disabled behaviour, which lets this turn the spawner
    /// back on.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            enabled = true;
        }
    }






}
