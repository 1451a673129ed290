/*
 * Breakable container: once the base death check marks it dead, it hides its sprite, turns off its
 * collider, plays its death particle and deactivates any linked objects.
 */
using UnityEngine;

public class DestructableContainer : Destructable {

    public ParticleSystem deathParticle;

    public SpriteRenderer myRenderer;
    public BoxCollider2D myCollider;

    public GameObject otherObjects;

    public int amt =15;

    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        base.DeadCheck(ignorehealthpacks);
        if (isDead)
        {
            myCollider.enabled = false;
            myRenderer.enabled = false;
            deathParticle.Play();
            if(otherObjects)
                otherObjects.SetActive(false);
        }
    }

 
}
