using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireCollisionForwardScript : MonoBehaviour
    {
        public ICollisionHandler CollisionHandler;
        GameObject other;
        int hitCount = 0;

        public void OnCollisionEnter(Collision col)
        {

            // The handler runs before any tag checks, so it must be assigned or the damage code
            // below never runs.
            CollisionHandler.HandleCollision(gameObject, col);

            if (col.gameObject.tag == "Enemy2")
            {
                // Damage by active character: 1 deals 34, 2 deals 50, 3 deals 15; any other value
                // deals nothing.
                if (GameConstants.activeCharacter == 1)
                {
                    col.gameObject.GetComponent<EnemyAI>().Damage(34);
                }
                else if (GameConstants.activeCharacter == 2)
                {
                    col.gameObject.GetComponent<EnemyAI>().Damage(50);
                }
                else if (GameConstants.activeCharacter == 3)
                {
                    col.gameObject.GetComponent<EnemyAI>().Damage(15);
                }
            }

            if (col.gameObject.tag == "Vehicle")
            {
                // hitCount belongs to this projectile, not the vehicle: hits 1 and 2 only count,
                // and the third sets off the explosion.
                if (hitCount == 2)
                {
                    col.gameObject.GetComponent<ObjectivePosition>().explosion.SetActive(true);
                    hitCount = 0;
                    Invoke("destroyCar", 5f);
                    GameConstants.carDestructionCount++;
                }
                else
                {
                    hitCount++;
                }
            }

            if (col.gameObject.tag == "Enemy")
            {
                // Only the last enemy hit is remembered, so an overlapping hit within 0.5 s leaves
                // the earlier enemy slowed and blue.
                other = col.gameObject;
                if (GameConstants.activeCharacter == 1)
                {
                    // Health is lowered directly, and nothing here keeps it from going below zero.
                    col.gameObject.GetComponent<Invector.v_AIController>().currentHealth = col.gameObject.GetComponent<Invector.v_AIController>().currentHealth - 34f;
                }
                else if (GameConstants.activeCharacter == 2)
                {
                    col.gameObject.GetComponent<Invector.v_AIController>().currentHealth = col.gameObject.GetComponent<Invector.v_AIController>().currentHealth - 50f;
                }
                else if (GameConstants.activeCharacter == 3)
                {
                    col.gameObject.GetComponent<Invector.v_AIController>().currentHealth = col.gameObject.GetComponent<Invector.v_AIController>().currentHealth - 15f;
                }
                col.gameObject.GetComponent<Animator>().speed = 0.25f;
                // Reading .material gives this renderer its own copy, so the tint affects only
                // this enemy.
                col.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.blue;
                col.gameObject.GetComponent<Animator>().SetBool("isAttacked", true);
                Invoke("resumePlay", 0.5f);
            }
        }
        public void resumePlay()
        {
            other.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.white;
            other.GetComponent<Animator>().speed = 1;

        }
    }
}
