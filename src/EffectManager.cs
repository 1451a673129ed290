/*
 * Plays a particle effect at a position. It takes a pooled copy of the prefab at the EffectType's
 * index in effects, activates it and starts its ParticleSystem if it has one. The copy then goes
 * back to ObjectPool with a time of 1f. Callers reach it through the static instance that Awake
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the stage's particle effects from pooled effect prefabs, one prefab per EffectType.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public enum EffectType { Blood, Slash, Break, Crit, Swamp }

    public static EffectManager instance;

    public List<GameObject> effects = new List<GameObject>();

    public void Awake()
    {
        instance = this;
    }

    public void PlayParticle(EffectType type, Vector3 position)
    {
        // An EffectType past the end of effects, or one whose slot is empty, plays nothing.
        if ((int)type >= effects.Count || !effects[(int)type])
            return;
        GameObject effect = ObjectPool.instance.GetAnObject(effects[(int)type], 5, position);
        effect.SetActive(true);
        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
        if (particle)
            particle.Play();
        ObjectPool.instance.ReturnAnObject(effect, 1f);
    }
}
