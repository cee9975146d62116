/*
 * Holds one gun's ammo, damage, firing settings and spread. OnShot spends a round, widens the
 * spread and lights the muzzle flash; Update narrows the spread over time and turns the flash off
 * once flashTime has passed.
 */
using UnityEngine;

/// <summary>
/// Оружие
/// </summary>
public class Weapon : MonoBehaviour
{
    [System.Serializable]
    public class Spread
    {
        /// <summary>
        /// curSpread stays between minSpread and maxSpread: it rises by addPerShot with each shot
        /// and falls by recoverSpeed each second.
        /// </summary>
        public float minSpread = 1f;
        public float maxSpread = 6f;
        public float addPerShot = 2f;
        public float recoverSpeed = 10f; // Сужение разброса в секунду
        public float curSpread;
    }

    public WeaponType m_WeaponType;
    public int bulletsPerClip = 12;
    public int bulletsLeft = 12;
    public int bulletsReserve;
    public bool InfiniteAmmo;
    public int bulletsPerShot = 1;
    public float damage = 25f;
    public float bulletSpeed = 200f;
    public float fireRate = 0.2f;
    public float kickBackAmount = 0.05f;
    public GameObject bullet;
    public Light lightFlash;
    public float flashTime = 0.05f;
    public ParticleSystem[] shot_particles;
    public AudioClip[] FireSound;
    public AudioClip[] ReloadSound;
    public AudioClip[] TakeSound;
    public Spread spread = new Spread();

    private float flashTimer;

    private void Update()
    {
        // E.g. pistol (1 to 6): a shot raises it from 1 to 3, and 0.2 s later it is back at 1.
        spread.curSpread = Mathf.Clamp(spread.curSpread - spread.recoverSpeed * Time.deltaTime, spread.minSpread, spread.maxSpread);
        flashTimer -= Time.deltaTime;
        lightFlash.enabled = flashTimer > 0f;
    }

    public void OnShot()
    {
        // Takes one round per call whatever bulletsPerShot is, and doesn't check for an empty
        // clip.
        bulletsLeft--;
        spread.curSpread = Mathf.Clamp(spread.curSpread + spread.addPerShot, spread.minSpread, spread.maxSpread);
        // Update turns the light off once this timer runs out, 0.05 s by default.
        flashTimer = flashTime;
        lightFlash.enabled = true;
    }
}
