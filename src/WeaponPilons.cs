/*
 * Tracks the projectiles mounted on one pilon and their visible meshes. A VehWeapon hands itself
 * over through Initialize. From then on, Fire marks the next unlaunched slot as launched and hides
 * its mesh. Update brings launched slots back after their reload time, while the weapon's pilon
 * count stays below its ammo. Slot changes also update the weapon's shared ProjectilesOnPilons
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class WeapoonPilonProjectile
{
	private float reloadTimeMax;

	[NonSerialized]
	public WeaponPilon PilonController;

	public Transform Mesh;

	private float reloadTime;

	private bool isLaunched;

	protected float ReloadTimeMax
	{
		get { return this.reloadTimeMax; }
		// Setting the maximum also resets the reload timer to that value.
		set
		{
			this.reloadTimeMax = value;
			this.reloadTime = this.reloadTimeMax;
		}
	}

	public bool IsLaunched
	{
		get { return this.isLaunched; }
		set
		{
			this.isLaunched = value;
			if (this.isLaunched == true)
			{
				// Launch time is stored so that Update can measure the elapsed reload.
				this.reloadTime = Time.time;
			}

			if (this.PilonController != null && this.PilonController.Weapon != null)
			{
				this.PilonController.Weapon.ProjectilesOnPilons++;
			}

			if (this.Mesh != null)
			{
				this.Mesh.gameObject.SetActive(!this.isLaunched);
			}
			else
			{
				Debug.LogError("No pilon mesh!");
			}
		}
	}

	public void Start(WeaponPilon controller, float reloadTime)
	{
		this.PilonController = controller;
		ReloadTimeMax = reloadTime;
	}

	public void Update(bool cantReload = false)
	{
		if (cantReload || this.IsLaunched == false)
			return;

		// A slot reloads only after ReloadTimeMax seconds have passed since launch and while the
		// weapon's pilon count is below its ammo.
		if (Time.time - this.reloadTime > this.ReloadTimeMax && this.PilonController.Weapon.ProjectilesOnPilons < this.PilonController.Weapon._ammo)
		{
			this.IsLaunched = false;
		}
	}
}

public class WeaponPilon : MonoBehaviour
{
	public List<WeapoonPilonProjectile> WeapoonPilonProjectile;

	public int ProjectilesOnThisPilon
	{
		get
		{
			int cnt = 0;

			foreach (var projectile in WeapoonPilonProjectile)
			{
				if (projectile.IsLaunched == false)
				{
					cnt++;
				}
			}

			return cnt;
		}
	}

	[NonSerialized]
	public VehWeapon Weapon;

	protected bool IsInitialized;

	public bool CantReloadFlag;

	/// <summary>
	/// Reads Weapon, so Initialize must run before this.
	/// </summary>
	void Start()
	{
		foreach (var projectile in this.WeapoonPilonProjectile)
		{
			Weapon.ProjectilesOnPilons++;
		}

		foreach (var projectile in this.WeapoonPilonProjectile)
		{
			var rt = Weapon._reloadTimeMax;
			try
			{
				// Reload time scales with this pilon's slots × the weapon's pilon count ÷ launch
				// count. If the calculation throws, the weapon's base reload time is kept.
				rt = this.WeapoonPilonProjectile.Count * Weapon.MainPilons.Count / Weapon._lauchCnt * Weapon._reloadTimeMax;
			}
			catch(Exception ex)
			{
				Debug.LogError("Some problem in math max" + ex);
			}

			projectile.Start(this, rt);
		}

		if(this.WeapoonPilonProjectile.Count == 0)
		{
			Debug.LogError("Some problem in pilons count");
		}
	}

	public void Initialize(VehWeapon weapon)
	{
		if (this.IsInitialized == true)
			return;

		this.Weapon = weapon;
		this.IsInitialized = true;
	}

	public WeapoonPilonProjectile Fire()
	{
		if (this.Weapon == null)
		{
			Debug.LogError("Isnt Initialize!");
			return null;
		}

		foreach (var projectile in this.WeapoonPilonProjectile)
		{
			if (projectile.IsLaunched)
				continue;

			projectile.IsLaunched = true;
			return projectile;
		}



		// When every slot is launched, the first slot is returned unchanged. An empty list makes
		// First throw.
		return this.WeapoonPilonProjectile.First();
	}

	void Update()
	{
		if (this.Weapon == null)
		{
			return;
		}

		foreach (var projectile in this.WeapoonPilonProjectile)
		{
			// The flag blocks reloading only while the weapon still has ammo.
			var cantRelaod = Weapon._ammo > 0 && CantReloadFlag;
			projectile.Update(cantRelaod);
		}
	}

	public void Reload(int count)
	{
		this.Weapon.ProjectilesOnPilons = 0;
		// The counter starts at 1, so count 2 restores two launched slots: i reaches 3 after the
		// second and the loop stops.
		var i = 1;

		foreach (var projectile in this.WeapoonPilonProjectile)
		{
			if (projectile.IsLaunched == false)
				continue;

			projectile.IsLaunched = false;
			i++;
			if (i > count)
			{
				break;
			}
		}
	}

	public int GetProjectilesCount()
	{
		return this.WeapoonPilonProjectile.Count;
	}

	public void EmptyFull()
	{
		foreach (var projectile in this.WeapoonPilonProjectile)
		{
			projectile.IsLaunched = true;
		}
	}

	public void DestroyPilon()
	{
		Destroy(gameObject);
	}
}
