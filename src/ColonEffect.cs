using UnityEngine;

/// <summary>
/// Colon effect. 
/// </summary>
public class ColonEffect : MonoBehaviour 
{
    /// <summary>
    /// Plaies the effect.
    /// </summary>
    public void PlayEffect()
    {
		// The parent is activated first because particles under an inactive object do not play.
		transform.parent.gameObject.SetActive(true);
		

        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem p in particles)
        {
            p.Play();
        }

        // After the first play, playOnAwake is turned off so that re-enabling the object does not
        // replay the particles on its own.
        DisableOnAwake();
    }

    /// <summary>
    /// Disables the on awake.
    /// </summary>
    public void DisableOnAwake()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem p in particles)
        {
			var main = p.main;
			main.playOnAwake = false;
        }
    }

    /// <summary>
    /// Raises the particle system stopped event.
    /// </summary>
    public void OnParticleSystemStopped()
    {
    }
}
