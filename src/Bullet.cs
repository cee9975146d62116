/*
 * A projectile that moves forward each frame. It raycasts one step ahead; on a hit it damages the
 * HS found in the hit collider's parents, flagging a headshot on the "Head" tag, and then removes
 * itself. Otherwise it expires after lifeTime.
 */
using UnityEngine;

/// <summary>
/// Пуля
/// </summary>
public class Bullet : MonoBehaviour
{
    public float damage;
    public float speed;
    public float lifeTime = 3f;

    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    private void Update()
    {
        float step = speed * Time.deltaTime;
        RaycastHit hit;
        // Checks only this frame's step, e.g. speed 200 at 0.02 s checks 4 units ahead.
        if (Physics.Raycast(transform.position, transform.forward, out hit, step))
        {
            HS hs = hit.collider.GetComponentInParent<HS>();
            if (hs != null) hs.GiveDamage(damage, hit.collider.tag == "Head");
            Destroy(gameObject);
            return;
        }
        transform.position += transform.forward * step;
    }
}
