/*
 * Water collider. The player loses 1 health on each OnCollisionStay callback, and DieCauseOfWater
 * is called once Value is 1 or less. Any other animal with Health takes 10000 damage.
 */
using UnityEngine;

/// <summary>
/// Kills the player when colliding with it
/// </summary>
public class WaterKillPlayer : MonoBehaviour {

    void OnCollisionStay(Collision other) {
        Animal animal = other.transform.GetComponent<Animal>();

        if (animal != null) {
            Health health = animal.GetAbility<Health>();

            if (animal == Player.Instance) {
            	health.ApplyDamage(1.0f, true);
                if (health.Value <= 1) {
                    LANRIDOR.GameManager.Instance.DieCauseOfWater();
                }
            } else if (health != null) {                
				health.ApplyDamage(10000.0f, true);
			}
		}
	}
}
