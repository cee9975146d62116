/*
 * Runs the player's weapons in Unity: number keys switch slots, attack input fires, R reloads, and
 * the ammo text and slot-list HUD are kept in step. Switching and reloading run as coroutines that
 * clear weapReady while they last, which blocks firing, further switching and new reloads.
 * attackTimer counts down each frame to pace shots. Each shot spawns bullet objects aimed along a
 * camera raycast with random spread. Update does nothing while no slot is active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WeaponsController : MonoBehaviour
{
	public WeapAnim weaponAnimations;
	public NewPlayerController playerController;
	public GunListUI gunsHUD;
	public Text ammocurbullets_text;
	public Text ammoReserve_text;

	/// <summary>
	/// exist marks a slot the player owns; AddWeapon sets it, and the number keys only switch to
	/// owned slots.
	/// </summary>
	[System.Serializable]
	public class WeaponSlot
	{
		public bool exist;
		public Weapon weapon;
		public GameObject crosshair;
	}
	public WeaponSlot[] weaponList;
	public LayerMask lookable;
	public AudioSource wepAS;

	public Transform m_camera;

	/// <summary>
	/// Seconds left until the next shot is allowed; OneShot sets it to fireRate and Update counts
	/// it down.
	/// </summary>
	private float attackTimer = 0f;

	[Header("weapon states")]
	public int ActiveSlot = -1;
	/// <summary>
	/// False while a switch or reload coroutine runs; CanFire, the number keys and WeaponReload all
	/// check it.
	/// </summary>
	public bool weapReady = true;
	public Weapon ActiveWeapon
	{
		get { return (ActiveSlot == -1) ? null : weaponList[ActiveSlot].weapon; }
	}

	private bool CanFire
	{
		get
		{
			if (ActiveWeapon == null || playerController.running) return false;
			return (attackTimer <= 0 && weapReady);
		}
	}

	private void Start()
	{
		AmmoHUDUpdate();
		gunsHUD.Active(0);
		gunsHUD.Select(0);
	}

	private void Update()
	{
		if (ActiveWeapon == null) return;

		if (GameConf.InputActive)
		{
			WeaponInputUpdate();
		}

		if (attackTimer > 0)
		{
			attackTimer -= Time.deltaTime;
		}
	}

	private void WeaponInputUpdate()
	{
		if (weapReady)
		{
			// weaponry keys input
			if (Input.GetKeyDown(KeyCode.Alpha1) && weaponList[0].exist && ActiveSlot != 0)
			{
				StartCoroutine(swichWeapon(0));
			}
			else if (Input.GetKeyDown(KeyCode.Alpha2) && weaponList[2].exist && ActiveSlot != 2)
			{
				StartCoroutine(swichWeapon(2));
			}
			else if (Input.GetKeyDown(KeyCode.Alpha3) && weaponList[1].exist && ActiveSlot != 1)
			{
				StartCoroutine(swichWeapon(1));
			}
		}

		// Pistol and shotgun fire once per press through GetKeyDown, while auto keeps firing as
		// long as the key is held, paced only by attackTimer.
		if (ActiveWeapon.m_WeaponType == WeaponType.pistol)
		{
			if (mInput.GetKeyDown("Attack") && CanFire)
			{
				OneShot();
			}
		}
		else if (ActiveWeapon.m_WeaponType == WeaponType.auto)
		{
			if (mInput.GetKey("Attack") && CanFire)
			{
				OneShot();
			}
		}
		else if (ActiveWeapon.m_WeaponType == WeaponType.shotgun)
		{
			if (mInput.GetKeyDown("Attack") && CanFire)
			{
				OneShot();
			}
		}

		// reload
		if (Input.GetKeyDown(KeyCode.R))
		{
			if (ActiveWeapon.bulletsReserve > 0 || ActiveWeapon.InfiniteAmmo)
			{
				WeaponReload();
			}
		}
	}

	private void WeaponReload()
	{
		if (ActiveWeapon.bulletsLeft == ActiveWeapon.bulletsPerClip || !weapReady) return;

		StartCoroutine(reloading());
	}

	public void AddWeapon(int wepSlot)
	{
		weaponList[wepSlot].exist = true;
		gunsHUD.Active(wepSlot);

		Weapon wep = weaponList[wepSlot].weapon;
		if (wep.InfiniteAmmo)
		{
			gunsHUD.Setammo(wepSlot, wep.bulletsLeft + "/∞");
		}
		else
		{
			gunsHUD.Setammo(wepSlot, wep.bulletsLeft + "/" + wep.bulletsReserve);
		}
		// Cancels any running switch or reload so the pickup switch starts from a known state;
		// swichWeapon then sets weapReady and Hide itself.
		StopAllCoroutines();
		StartCoroutine(swichWeapon(wepSlot));
	}

	public void AddAmmo(int wepSlot, int count)
	{
		weaponList[wepSlot].weapon.bulletsReserve += count;

		Weapon wep = weaponList[wepSlot].weapon;
		if (wep.InfiniteAmmo)
		{
			gunsHUD.Setammo(wepSlot, wep.bulletsLeft + "/∞");
		}
		else
		{
			gunsHUD.Setammo(wepSlot, wep.bulletsLeft + "/" + wep.bulletsReserve);
		}
		AmmoHUDUpdate();
	}

	private void SetActiveWep(int slot)
	{
		// Skipped on the first selection, when ActiveSlot is still -1 and there is no previous
		// weapon or crosshair to hide.
		if (ActiveWeapon != null)
		{
			ActiveWeapon.gameObject.SetActive(false);
			weaponList[ActiveSlot].crosshair.SetActive(false);
		}
		gunsHUD.Select(slot);
		ActiveSlot = slot;
		ActiveWeapon.gameObject.SetActive(true);
		weaponList[ActiveSlot].crosshair.SetActive(true);
		AmmoHUDUpdate();
	}

	// ---------------------------------> coroutines

	private IEnumerator reloading()
	{
		weapReady = false;
		weaponAnimations.Hide = true;
		yield return new WaitForSeconds(0.5f);
		if (ActiveWeapon.m_WeaponType == WeaponType.shotgun)
		{
			// Shells go in one at a time, each taking one reload-sound length; with a clip of 6
			// and 2 left, up to 4 shells load, stopping early if the reserve runs out.
			int repeats = ActiveWeapon.bulletsPerClip - ActiveWeapon.bulletsLeft;
			while (repeats > 0 && (ActiveWeapon.bulletsReserve > 0 || ActiveWeapon.InfiniteAmmo))
			{
				AudioClip rel_sound = ActiveWeapon.ReloadSound[0];
				wepAS.PlayOneShot(rel_sound);
				ActiveWeapon.bulletsLeft++;
				if (!ActiveWeapon.InfiniteAmmo) ActiveWeapon.bulletsReserve--;
				AmmoHUDUpdate();
				yield return new WaitForSeconds(rel_sound.length);
				repeats--;
			}
			AudioClip rel_sound1 = ActiveWeapon.ReloadSound[1];
			wepAS.PlayOneShot(rel_sound1);
		}
		else
		{
			// The int overload of Random.Range excludes its upper bound, so this picks from every
			// ReloadSound entry except the last.
			AudioClip rel_sound = ActiveWeapon.ReloadSound[Random.Range(0, ActiveWeapon.ReloadSound.Length - 1)];
			wepAS.PlayOneShot(rel_sound);
			yield return new WaitForSeconds(rel_sound.length);

			if (ActiveWeapon.InfiniteAmmo)
			{
				ActiveWeapon.bulletsLeft = ActiveWeapon.bulletsPerClip;
			}
			else if (ActiveWeapon.bulletsReserve >= ActiveWeapon.bulletsPerClip - ActiveWeapon.bulletsLeft)
			{
				ActiveWeapon.bulletsReserve -= ActiveWeapon.bulletsPerClip - ActiveWeapon.bulletsLeft;
				ActiveWeapon.bulletsLeft = ActiveWeapon.bulletsPerClip;

			}
			else
			{
				ActiveWeapon.bulletsLeft += ActiveWeapon.bulletsReserve;
				ActiveWeapon.bulletsReserve = 0;
			}
		}

		AmmoHUDUpdate();
		weaponAnimations.Hide = false;

		yield return new WaitForSeconds(0.5f);
		weapReady = true;
	}

	private IEnumerator swichWeapon(int slot)
	{
		weapReady = false;
		weaponAnimations.Hide = true;
		yield return new WaitForSeconds(0.2f);
		SetActiveWep(slot);
		weaponAnimations.Hide = false;
		wepAS.PlayOneShot(ActiveWeapon.TakeSound[0]);
		yield return new WaitForSeconds(0.2f);
		weapReady = true;
	}

	private void WeaponShot()
	{
		Utils.PlayAudioClip(ActiveWeapon.FireSound[Random.Range(0, ActiveWeapon.FireSound.Length)], transform.position, 0.5f);

		if (ActiveWeapon.shot_particles.Length > 0)
		{
			foreach (ParticleSystem ps in ActiveWeapon.shot_particles)
			{
				ps.Emit(1);
			}
		}

		for (int n = 0; n < ActiveWeapon.bulletsPerShot; n++)
		{
			// Default aim is the muzzle's own rotation plus spread; it is replaced when the camera
			// ray hits a lookable layer within 10000 units, so bullets head from the muzzle toward
			// the point under the crosshair.
			Vector3 wepRot = GetSpread + ActiveWeapon.lightFlash.transform.eulerAngles;

			RaycastHit rayOut;
			if (Physics.Raycast(m_camera.position, m_camera.forward, out rayOut, 10000, lookable))
			{
				wepRot = Quaternion.LookRotation(rayOut.point - ActiveWeapon.lightFlash.transform.position, Vector3.up).eulerAngles + GetSpread;
			}

			GameObject newBullet = Instantiate(ActiveWeapon.bullet, ActiveWeapon.lightFlash.transform.position, Quaternion.Euler(wepRot));
			Bullet bulletScript = newBullet.GetComponent<Bullet>();
			if (bulletScript != null)
			{
				bulletScript.damage = ActiveWeapon.damage;
				// The int Range adds a random speed offset from -20 to 49.
				bulletScript.speed = ActiveWeapon.bulletSpeed + Random.Range(-20, 50);
			}
		}
	}

	private void OneShot()
	{
		// With an empty clip the trigger starts a reload instead, and attackTimer is not reset.
		if (ActiveWeapon.bulletsLeft <= 0)
		{
			if (ActiveWeapon.bulletsReserve > 0 || ActiveWeapon.InfiniteAmmo)
			{
				WeaponReload();
			}
			return;
		}
		WeaponShot();
		attackTimer = ActiveWeapon.fireRate;
		ActiveWeapon.OnShot();

		//更新动画
		weaponAnimations.OnShot(ActiveWeapon.kickBackAmount);

		AmmoHUDUpdate();
	}

	// 开火散射
	private Vector3 GetSpread
	{
		// Each axis gets a uniform angle within plus or minus curSpread/20 degrees, so curSpread
		// 10 gives at most 0.5 degrees; Z stays 0, so there is no roll.
		get { return new Vector3(Random.Range(-ActiveWeapon.spread.curSpread, ActiveWeapon.spread.curSpread) / 20, Random.Range(-ActiveWeapon.spread.curSpread, ActiveWeapon.spread.curSpread) / 20, 0); }
	}

	private void AmmoHUDUpdate() //显示弹药数量的UI
	{
		if (ActiveWeapon.InfiniteAmmo)
		{
			gunsHUD.Setammo(ActiveSlot, ActiveWeapon.bulletsLeft + "/∞");
			ammocurbullets_text.text = ActiveWeapon.bulletsLeft.ToString();
			ammoReserve_text.text = "∞";
		}
		else
		{
			gunsHUD.Setammo(ActiveSlot, ActiveWeapon.bulletsLeft + "/" + ActiveWeapon.bulletsReserve);
			ammocurbullets_text.text = ActiveWeapon.bulletsLeft.ToString();
			ammoReserve_text.text = "+" + ActiveWeapon.bulletsReserve.ToString();
		}
	}
}

/// <summary>
/// Picks the trigger behaviour in WeaponInputUpdate, and in reloading only shotgun loads shell by
/// shell.
/// </summary>
public enum WeaponType
{
	pistol = 0,
	auto = 1,
	shotgun = 2,
}
