/*
 * A collectible that bobs and spins until the player touches it. PickupDrop instantiates it and
 * calls Init, which turns the id into a PickupType, shows the matching model and rolls the amount.
 * OnTriggerEnter hands the weapon, ammo or health to the player's WeaponsController or HS. It
 * destroys the pickup only when that was accepted.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {

    public AudioClip[] puckUpSounds;    

    /// <summary>
    /// The numeric order matters, because ids 0–4 from PickupDrop are cast straight to these
    /// values.
    /// </summary>
    public enum PickupType
    {
        smg,
        sg,
        smgAmmo,
        sgAmmo,
        medkit
    }

    public PickupType pickUp;    
    public int value;    
    private float animTime = 0;
    private Transform animTarget;
    public float timeLife = 10f;

    private void Start() {
        animTarget = transform.GetChild(0);
    }

    public void Init(int id) {
        pickUp = (PickupType) id;
        // Only ammo and medkits expire after timeLife; weapon pickups stay until collected.
        if (pickUp != PickupType.smg && pickUp != PickupType.sg) Destroy(gameObject, timeLife);
        // Child 0 holds one model per type, at the child index equal to the type's value.
        Transform pktr = transform.GetChild(0);
        switch (pickUp) {
            case PickupType.smg:
                pktr.GetChild(0).gameObject.SetActive(true);                
                break;
            case PickupType.sg:
                pktr.GetChild(1).gameObject.SetActive(true);
                break;
            case PickupType.smgAmmo:
                // Integer Random.Range excludes the maximum, so SMG ammo rolls 20–39 and shotgun
                // ammo rolls 10–19.
                value = Random.Range(20, 40);
                pktr.GetChild(2).gameObject.SetActive(true);
                break;
            case PickupType.sgAmmo:
                value = Random.Range(10, 20);
                pktr.GetChild(3).gameObject.SetActive(true);
                break;
            case PickupType.medkit:
                value = 15;
                pktr.GetChild(4).gameObject.SetActive(true);
                break;
        }
    }

    private void FixedUpdate() {
        // animTime loops from 0 to 1 every 4 s. The model rises from 0.85 to 1.35 over the first 2
        // s and falls back over the next 2, turning one full circle per loop.
        animTime += Time.deltaTime/4;
        if (animTime > 1) animTime = 0;
        animTarget.localPosition = new Vector3(0, Mathf.PingPong(animTime, .5f) + .85f, 0);
        animTarget.eulerAngles = new Vector3(0, animTime * 360, 0);   
    }

    private void OnTriggerEnter(Collider other) {
        // Weapon slots are index 1 for the SMG and 2 for the shotgun. Sound 0 is for weapons, 1
        // for ammo and 2 for medkits.
        if (other.tag.Contains("Player")) {
            NewPlayerController player = other.GetComponent<NewPlayerController>();
            switch (pickUp) {
                case PickupType.smg:
                    player.Weapons.AddWeapon(1);
                    Utils.PlayAudioClip(puckUpSounds[0], transform.position, 1f);
                    break;
                case PickupType.sg:
                    player.Weapons.AddWeapon(2);
                    Utils.PlayAudioClip(puckUpSounds[0], transform.position, 1f);
                    break;
                case PickupType.smgAmmo:
                    // Ammo is taken only when its weapon is owned; the early return leaves the
                    // pickup in place.
                    if (player.Weapons.weaponList[1].exist) {
                        player.Weapons.AddAmmo(1, value);
                        Utils.PlayAudioClip(puckUpSounds[1], transform.position, 1f);
                    } else return;
                    break;
                case PickupType.sgAmmo:
                    if (player.Weapons.weaponList[2].exist) {
                        player.Weapons.AddAmmo(2, value);
                        Utils.PlayAudioClip(puckUpSounds[1], transform.position, 1f);
                    } else return;
                    break;
                case PickupType.medkit:
                    if (player.GetComponent<HS>().ApplyMedkit(value)) {
                        Utils.PlayAudioClip(puckUpSounds[2], transform.position, 1f);
                    } else return;
                    break;
            }
            // Reached only after a successful pickup.
            Destroy(gameObject);
        }
    }

}
