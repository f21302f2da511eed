/*
 * Receives animation events on an enemy model. On the attack frame it plays a truck-hit sound and
 * forwards the attack to the enemy object. It does nothing while bear movement is paused or while
 * the enemy is dying or thorZapped.
 */
using UnityEngine;

public class AttackSoundHandler : MonoBehaviour
{
    public AudioSource idleAudioSource;

    public EnemyCharacter myEnemyCharacter;

    private string[] sound_bear_attack = { "Sounds/Game/SndGame_truck_hit1", "Sounds/Game/SndGame_truck_hit1", "Sounds/Game/SndGame_truck_hit1" };


    public void OnAttackAnimation()
    {

        if (EnemyManager.instance.pauseBearMovement)
            return;

        if (!myEnemyCharacter.enemyObject.isDying && !myEnemyCharacter.enemyObject.thorZapped)
        {
            SoundManager.instance.PlaySoundFromResources(sound_bear_attack, idleAudioSource, true, 1f, true, true, 1f);

            myEnemyCharacter.enemyObject.AttackFromAnimEvent();
        }

    }

    void AttackTruckParticle()
    {
        if (!myEnemyCharacter.enemyObject.isDying && !myEnemyCharacter.enemyObject.thorZapped)
        {
            // Passes true when the enemy sits left of its parent's origin, which picks the side
            // for the particles.
            Truck.instance.PlayDamageParticles(myEnemyCharacter.transform.localPosition.x < 0);

        }
    }

    string Rnd(string[] arry)
    {

        // The int overload of Random.Range excludes its maximum, so any index from 0 to Length−1
        // can come out.
        return arry[UnityEngine.Random.Range(0, arry.Length)];

    }


}
