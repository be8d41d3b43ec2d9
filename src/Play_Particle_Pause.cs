/*
 * Keeps a particle effect animating while the game is paused. At a normal time scale it only
 * restarts playback if it has stopped, and near zero it steps the effect by real elapsed time.
 */
using UnityEngine;

public class Play_Particle_Pause : MonoBehaviour, IManagedUpdated
{
  private double lastTime;
  private ParticleSystem particle;

  private void Awake()
  {
    particle = GetComponent<ParticleSystem>();
  }

  private void OnEnable()
  {
    ManagedUpdate.Instance.Register(this);
  }

  private void OnDisable()
  {
    ManagedUpdate.Instance.Unregister(this);
  }

  // Use this for initialization
  private void Start()
  {
    lastTime = Time.realtimeSinceStartup;
  }

  public void ManageUpdate()
  {
    if (Time.timeScale > 0.001f)
    {
      if (!particle.isPlaying)
      {
        particle.Play();
      }
    }
    else
    {
      // Passing false for restart keeps the current state and adds one unscaled frame.
      particle.Simulate(Time.unscaledDeltaTime, true, false);
    }
  }
}
