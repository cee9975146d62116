/*
 * Walks a pony straight at the player on the ground plane and hits them every attackRate seconds
 * once within attackDistance. OnDead reports the kill to MainGameLogic, counting it as in flight
 * when the player isn't grounded, drops a pickup, frees a spawner slot and removes the pony.
 */
using UnityEngine;

/// <summary>
/// Пони, бьёт игрока вблизи
/// </summary>
public class Enemy : MonoBehaviour
{
    public float speed = 2f;
    public float attackDistance = 2f;
    public float attackDamage = 10f;
    public float attackRate = 1f;

    private float attackTimer;

    private void Update()
    {
        Transform player = NewPlayerController.instance.transform;
        Vector3 dir = player.position - transform.position;
        // Flattened so that the pony turns and moves only horizontally and height doesn't count
        // toward the distance.
        dir.y = 0;
        // Keeps counting down while walking, so the first hit on arrival can come at once; with
        // the defaults that is 10 damage per second in range.
        attackTimer -= Time.deltaTime;
        if (dir.magnitude > attackDistance)
        {
            transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
            transform.position += dir.normalized * speed * Time.deltaTime;
        }
        else if (attackTimer <= 0)
        {
            attackTimer = attackRate;
            player.GetComponent<HS>().GiveDamage(attackDamage);
        }
    }

    private void OnDead(bool head)
    {
        MainGameLogic.instance.onKillEnemy(head, !NewPlayerController.instance.Grounded);
        GetComponent<PickupDrop>().Drop();
        EnemySpawner.instance.OnPonyDead();
        Destroy(gameObject);
    }
}
