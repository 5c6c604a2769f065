/*
 * Keeps a first-wins singleton that plays one of its particle systems, chosen by enum value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleScripts : MonoBehaviour {

    public static ParticleScripts instance;
    public List<ParticleSystem> particles;

	public void Awake () {
        if (instance == null)
        {
            instance = this;
        }
	}

    public void SimulateParticle(particleNames particleName)
    {
        // The enum value is the list index, so particles must hold the firework at 0 and MagicPoof
        // at 1.
        particles[(int)particleName].gameObject.SetActive(true);
        particles[(int)particleName].Play();
    }

    public enum particleNames
    {
        fireworkOrange = 0,
        MagicPoof = 1
    }
}
