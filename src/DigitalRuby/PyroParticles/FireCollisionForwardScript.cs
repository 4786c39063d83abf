/*
 * Reacts to a fire effect's collisions. Each hit is passed to CollisionHandler, and then damage is
 * applied according to the tag of the object hit. Enemy2 targets take damage through EnemyAI.
 * Enemy targets lose v_AIController health, are slowed and tinted blue, and are restored half a
 * second later through a queue shared with resumePlay. Vehicles count fire hits and explode on the
 * third. The damage follows GameConstants.activeCharacter: 34 for 1, 50 for 2, 15 for 3, and none
 * for any other value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireCollisionForwardScript : MonoBehaviour
    {
        public ICollisionHandler CollisionHandler;
        Queue<GameObject> hitEnemies = new Queue<GameObject>();

        public void OnCollisionEnter(Collision col)
        {

            // Runs on every collision before any tag check, so CollisionHandler has to be assigned
            // before the first hit.
            CollisionHandler.HandleCollision(gameObject, col);

            if (col.gameObject.tag == "Enemy2")
            {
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
                // The count is kept on the car that was hit: its hits 1 and 2 only count, and the
                // third sets off the explosion.
                ObjectivePosition car = col.gameObject.GetComponent<ObjectivePosition>();
                if (car.fireHitCount == 2)
                {
                    car.explosion.SetActive(true);
                    car.fireHitCount = 0;
                    // The counter is reset at once, so hits during the five seconds before
                    // destroyCar runs start a new count on the same car.
                    car.Invoke("destroyCar", 5f);
                    GameConstants.carDestructionCount++;
                }
                else
                {
                    car.fireHitCount++;
                }
            }

            if (col.gameObject.tag == "Enemy")
            {
                // Each enemy hit is queued, and each resumePlay restores the oldest, 0.5 s after its hit.
                hitEnemies.Enqueue(col.gameObject);
                if (GameConstants.activeCharacter == 1)
                {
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
                col.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.blue;
                col.gameObject.GetComponent<Animator>().SetBool("isAttacked", true);
                // Each Enemy hit schedules its own resumePlay, so the number of pending Invoke
                // calls matches the queued entries and every Dequeue finds an item.
                Invoke("resumePlay", 0.5f);
            }
        }
        public void resumePlay()
        {
            GameObject other = hitEnemies.Dequeue();
            other.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.white;
            other.GetComponent<Animator>().speed = 1;

        }
    }
}
