/*
 * Decides what, if anything, is dropped at this object's position. Drop enables entries of pickUps
 * by stage and by the shared static flags, and rolls each enabled entry against its dropChance. It
 * then picks one winner at random and spawns the prefab at ground height.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupDrop : MonoBehaviour {

    [System.Serializable] public class PickupSpawnConfig {
        public int id;
        public bool Enabled = false;
        public float dropChance = .1f;
    }

    public static bool smgInWorld, sgInWorld = false;
    //4 keys in idspawn
    // 0 - smg
    // 1 - shotgun
    // 2 - smg ammo
    // 3 - shotgun ammo

    public GameObject prefab;
    public PickupSpawnConfig[] pickUps;

    public void Drop() {
        // Entries stay enabled once switched on. Index 0 opens in stage 3 until an SMG drops,
        // index 1 in stage 1 until a shotgun drops, and the ammo entries once their weapon has
        // dropped.
        if (MainGameLogic.instance.curStage == 3 && !smgInWorld) pickUps[0].Enabled = true;
        if (MainGameLogic.instance.curStage == 1 && !sgInWorld) pickUps[1].Enabled = true;
        if (smgInWorld) pickUps[2].Enabled = true;
        if (sgInWorld) pickUps[3].Enabled = true;
        //drop item
        PickupSpawnConfig pick = null;
        List<PickupSpawnConfig> pickups = new List<PickupSpawnConfig>();
        foreach (PickupSpawnConfig config in pickUps) {
            if (!config.Enabled) continue;
            // True with probability dropChance. If two entries pass, each then has a 1 in 2 chance
            // of being chosen.
            if (Random.value > 1f - (config.dropChance)) {
                pickups.Add(config);
            }
        }
        if (pickups.Count > 0) pick = pickups[Random.Range(0, pickups.Count)];
        else return;
        GameObject drop = Instantiate(prefab, transform.position, Quaternion.identity);
        drop.GetComponent<PickUp>().Init(pick.id);
        // Places the drop at height 0 while keeping its x and z.
        drop.transform.position = new Vector3(drop.transform.position.x, 0, drop.transform.position.z);
        if (pick.id == 0) smgInWorld = true;
        if (pick.id == 1) sgInWorld = true;
    }
}
