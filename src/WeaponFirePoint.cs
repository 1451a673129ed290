/*
 * Plays one shot's effects at a weapon's muzzle: flash trigger, smoke, sound through the given
 * manager, and casing particles only when assigned.
 */
using UnityEngine;

public class WeaponFirePoint : MonoBehaviour
{
    public string weaponType;
    public Animator muzzleFlash;
    public ParticleSystem smokeEffect;
    public UnitSoundManager.UnitSoundType soundEffect;
    public ParticleSystem cassing;

    public void Fired(UnitSoundManager soundmanager)
    {
        muzzleFlash.SetTrigger("Fire");
        smokeEffect.Play();
        soundmanager.PlayUnitSound(soundEffect);
        if( cassing )
        {
            cassing.Play();
        }
    }
}
