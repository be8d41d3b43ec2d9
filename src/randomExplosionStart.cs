using UnityEngine;



public class randomExplosionStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
        // Staggers each explosion by 0.1 to 3.2 seconds so instances do not fire together.
        GetComponent<ParticleSystem>().startDelay = Random.Range(0.1f, 3.2f);
        GetComponent<ParticleSystem>().Play();
    }

    
}
