using UnityEngine;

/// <summary>
/// A monster attacking the truck. Its attack animation's event damages the truck; a kill reports
/// the weapon through the OnDestroyedWith message.
/// </summary>
public class EnemyCharacter : MonoBehaviour
{
    public int attackDamage = 10;

    [HideInInspector]
    public bool isDying;
    [HideInInspector]
    public bool thorZapped;

    public EnemyCharacter enemyObject
    {
        get { return this; }
    }

    public void AttackFromAnimEvent()
    {
        Truck.instance.TakeDamage(attackDamage);
    }

    public void ApplyExplosion(Vector2 force, bool killed)
    {
        if (rigidbody != null)
        {
            rigidbody.isKinematic = false;
            rigidbody.AddForce(new Vector3(force.x, force.y, 0f), ForceMode.Impulse);
        }
    }

    public void Kill(GrenadeManager.GrenadeType killedWith, bool explode)
    {
        if (isDying)
        {
            return;
        }
        isDying = true;
        gameObject.SendMessage("OnDestroyedWith", killedWith, SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject, explode ? 1f : 0f);
    }
}
