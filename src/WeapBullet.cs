/*
 * Drives one fired projectile from spawn to impact. SetProjectileInfo supplies the shooter,
 * weapon, target and damage range after Instantiate. Start may aim the bullet at the target or a
 * lead point, and drop-launched rounds fall for a while before they activate. Update steers and
 * moves the bullet each frame. FixedUpdate counts down its lifetime and raycasts ahead; Hit and
 * Detonate end that lifetime early. When the lifetime is spent, the terminal branch applies
 * damage, effects, area damage and child bullets, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Bullet")]
public class WeapBullet : MonoBehaviour
{
	/// <summary>
	/// Minimum and maximum damage; each hit rolls a random value between the two. SetProjectileInfo
	/// overwrites both.
	/// </summary>
	public float[] _bulletDamage = { 20, 20 };

	public ProjectileFlyBehaviour FlyBehaviour;

	[Header("Launch type: forward - launch forward, drop down - missile stealth")]
	public ProjectilLaunchType LaunchType;

	[Header("Spewer effect")]
	public GameObject SpewerBullet;

	[Range(0, 20)]
	public int SpewerCount;

	public bool AutoCalculateSpewerDamage = true;

	[Header("TV Camera (Need link it)")]
	public WeapBulletTVCamera _tvCamera;

	public float _activateTime = 1.2f;

	public float _bulletSpeed = 40f;

	public float _bulletRadius = 1f;

	public float _timeToLive = 30f;

	public VehWeapon Weapon;

	public VehShip Vehicle;

	public GameObject EngineFlare;

	public GameObject Trail;

	public float _trailDestroyDelay = 3f;

	public GameObject _BulletEndEffect;

	public GameObject _BulletWaterEndEffect;

	public GameObject _BulletScorch;

	public float _scorchDestroyDelay = 10f;

	[Header("Use with Forward shoot - 1 = 100%, 0 - 0% accuracy")]
	public float _interceptPointFactor = 1f;

	[Range(0, 1000)]
	public float RadiusDamageDistance = 0f;

	/// <summary>
	/// Half-range in degrees of the random pitch and yaw applied at start when RandomRotateOnStart
	/// is set.
	/// </summary>
	public float _lauchSpear = 0f;

	public float _bulletSpiralRamp = 8.0f;

	public bool RandomRotateOnStart = true;

	/// <summary>
	/// Vector3.zero doubles as "no point found" here and in Update.
	/// </summary>
	private Vector3 _verticallyGuidancePoint = Vector3.zero;

	/// <summary>
	/// Seconds a VERTICALLY bullet keeps climbing before it steers; recomputed in
	/// CalculateDistanceForVerticallyWeapon.
	/// </summary>
	private float _verticallyDelay = 1f;

	public bool BulletSkipAero = false;

	public bool _bulletGuidance = false;

	public bool _forvardShoot = false;

	public bool _bulletGuidanceOnInit = false;

	public bool _bulletSpiral = false;

	public bool _bulletAutodetonate = false;

	public bool _bulletDistanceDetonate = false;

	public bool _bulletDetonateOnExpired = false;

	public float _bulletDistanceDetonateRadius = 10f;

	/// <summary>
	/// Cleared by Hit when the bullet meets a hittable object that cannot be hit yet; after that
	/// the bullet flies straight.
	/// </summary>
	private bool _bulletGuidanceActivated = true;

	private bool _Hit = false;

	private FireableObjects _hitedObject;

	private GameObject _hitedGameObject;

	public float _bulletGuidanceSpeed = 0.1f;

	/// <summary>
	/// Grows from 0 so that guidance starts gently and tightens over roughly the first second.
	/// </summary>
	private float _bulletGuidanceMlt = 0f;

	public VehicelTargetibles Targetibles;

	private VehShip _targetingVehicle;

	private float _fireRange;

	private bool _isActivated = true;

	private PhotonPlayer playerHited;

	private Vector3 last_trgpos;

	private string weaponName;

	private static Dictionary<string, int> amn;

	private static Dictionary<string, int> amo;

	public bool _optimized = true;

	private bool IsActivated
	{
		get
		{
			return this._isActivated;
		}

		// Every change also updates the visuals and the parenting, so a drop-launched bullet hides
		// its trail and flare and rides with the vehicle until activation.
		set
		{
			this._isActivated = value;
			this.OnActivateUpdated(this._isActivated);
		}
	}

	void Awake()
	{
		this.Projectile_CalculateFireRange();
	}

	void Start()
	{
		if (this.Trail != null)
		{
			// Trail copies are made only for non-optimized vehicles, when _optimized is off, or
			// for guided rounds; otherwise the prefab reference is cleared so no trail exists.
			bool flag = this.Vehicle != null && this.Vehicle._Optimize == false;
			if (!this._optimized)
			{
				flag = true;
			}

			if (flag || this._bulletGuidance == true)
			{
				this.Trail = Instantiate(this.Trail, base.transform.position, base.transform.rotation) as GameObject;
				this.Trail.transform.parent = base.transform;
			}
			else
			{
				this.Trail = null;
			}
		}

		switch (this.LaunchType)
		{
			case ProjectilLaunchType.FORWARD:
				break;
			case ProjectilLaunchType.DROPDOWN:
				this.PrepareActivated();
				break;
		}

		// Aiming at start needs a shooter vehicle, a live target and _bulletGuidanceOnInit, which
		// SetProjectileInfo may set for the global player.
		if (this.Vehicle != null && this.Targetibles != null && this.Targetibles.Target != null && this._bulletGuidanceOnInit == true)
		{
			Vector3 vector = Vector3.zero;
			if (this._forvardShoot == true)
			{
				vector = this.Targetibles.Target.transform.position;
				Vector3 position = this.Vehicle.transform.position;
				Vector3 zero = vector;
				// The shooter velocity is taken as forward times real speed, and the target
				// velocity the same way; a target without VehShip counts as stationary.
				Vector3 vector2 = this.Vehicle.transform.forward * this.Vehicle.GetRealSpeed();
				VehShip component = this.Targetibles.Target.GetComponent<VehShip>();
				Vector3 shooterVelocity = this.Targetibles.Target.transform.forward * ((component != null) ? component.GetRealSpeed() : 0);
				Vector3 vector3 = WeapBullet.FirstOrderIntercept(position, vector2, this._bulletSpeed, zero, shooterVelocity, this._interceptPointFactor);
				vector = vector3;
			}
			else
			{
				vector = this.Targetibles.Target.transform.position;
			}

			base.transform.LookAt(vector);
		}

		if (this.RandomRotateOnStart == true)
		{
			// Roll is randomized over the full circle, while pitch and yaw stay within
			// ±_lauchSpear.
			base.transform.Rotate(UnityEngine.Random.Range(-_lauchSpear, _lauchSpear), UnityEngine.Random.Range(-_lauchSpear, _lauchSpear), UnityEngine.Random.Range(-180f, 180f));
		}

		this.CalculateDistanceForVerticallyWeapon();
	}   

	private void PrepareActivated()
	{
		this.IsActivated = false;
		this.StartCoroutine(Acivate());
	}

	private void OnActivateUpdated(bool activated)
	{
		if (this.Trail != null)
		{
			this.Trail.gameObject.SetActive(activated);
		}

		if (this.EngineFlare != null)
		{
			this.EngineFlare.gameObject.SetActive(activated);
		}

		if (this.Vehicle != null)
		{
			base.transform.SetParent(activated ? null : this.Vehicle.transform);
		}
	}

	private IEnumerator Acivate()
	{
		yield return new WaitForSeconds(this._activateTime);

		this.IsActivated = true;
	}

	/// <summary>
	/// Sets the climb time for VERTICALLY bullets to a third of the flight time to the target, or
	/// to whatever the forward raycast hits. Example: 600 units at speed 40 gives 600 / 40 / 3 = 5
	/// seconds. With no target and no hit, the default of 1 second stays.
	/// </summary>
	private void CalculateDistanceForVerticallyWeapon()
	{
		if (FlyBehaviour != ProjectileFlyBehaviour.VERTICALLY)
			return;

		var trgpos = Vector3.zero;

		if (this.Targetibles != null && this.Targetibles.Target != null)
		{
			trgpos = this.Targetibles.Target.transform.position;
		}
		else
		{
			var down = transform.TransformDirection(Vector3.forward);
			RaycastHit hitInfo;
			if (Physics.Raycast(transform.position, down, out hitInfo))
			{
				if (hitInfo.collider != null)
				{
					this._verticallyGuidancePoint = hitInfo.point;
					trgpos = this._verticallyGuidancePoint;
				}
			}
		}

		if (trgpos != Vector3.zero)
		{
			var distance = Vector3.Distance(trgpos, transform.position);
			if (_bulletSpeed > 0)
			{
				_verticallyDelay = distance / _bulletSpeed / 3;
			}
		}
	}

	private float _gravityVelocity;

	/// <summary>
	/// Accumulates a fall speed of 2.4 units/s each second and applies it in local space, since the
	/// bullet is parented to the vehicle while inactive.
	/// </summary>
	void UpdateNotActivated()
	{
		_gravityVelocity += 2.4f * Time.deltaTime;
		transform.localPosition += new Vector3(0, -_gravityVelocity, 0) * Time.deltaTime;
	}

	void Update()
	{
		if (IsActivated == false)
		{
			UpdateNotActivated();
			return;
		}

		if (this._bulletGuidance == true && this._bulletGuidanceActivated == true)
		{
			// Per-frame slerp fraction. Example: deltaTime 0.02, _bulletGuidanceSpeed 0.1 and a
			// fully ramped multiplier of 3 give 0.006.
			float bulletGuidanceSpeed = Time.deltaTime * this._bulletGuidanceSpeed * _bulletGuidanceMlt;

			var wasRotate = true;

			switch (FlyBehaviour)
			{
				case ProjectileFlyBehaviour.VERTICALLY:
					
					// During the climb delay the bullet pitches about its local x axis at 25°/s,
					// and the homing below is skipped.
					if (this._verticallyDelay > 0)
					{
						wasRotate = false;
						this._verticallyDelay -= Time.deltaTime;
						transform.Rotate(-Vector3.right * Time.deltaTime * 25);
					}
					break;
			}

			if (wasRotate)
			{
				var tp = this._verticallyGuidancePoint;
				if (this.Targetibles != null && this.Targetibles.Target != null)
				{
					tp = this.Targetibles.Target.transform.position;
				}

				// With neither a target nor a ground point there is nothing to steer at; an
				// autodetonating bullet ends here, and others fly on.
				if (tp == Vector3.zero)
				{
					if (this._bulletAutodetonate == true)
					{
						this.Detonate(true);
					}
				}
				else
				{
					// The ramp stops once it reaches 3; the last step may slightly overshoot.
					if (_bulletGuidanceMlt < 3)
						_bulletGuidanceMlt += Time.deltaTime * 3;

					base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(tp - base.transform.position), bulletGuidanceSpeed);
				}
			}
		}

		if (this._bulletSpiral == true)
		{
			// The spiral offsets follow sin and cos of the global time, so every spiral bullet
			// sways in phase. With ramp 8 the peak drift is 60 / 8 = 7.5 units/s.
			base.transform.position += base.transform.up * (Mathf.Sin(Time.time) / this._bulletSpiralRamp * 60f * Time.deltaTime);
			base.transform.position += base.transform.right * (Mathf.Cos(Time.time) / this._bulletSpiralRamp * 60f * Time.deltaTime);
		}

		base.transform.position += base.transform.forward * this._bulletSpeed * Time.deltaTime;
	}

	void FixedUpdate()
	{
		// Detonate sets this to -1, so a hit is processed on the next physics step.
		this._timeToLive -= Time.deltaTime;

		if (this._timeToLive < 0f)
		{
			if (this._Hit == true)
			{
				bool isPlayer = false;

				if (this._hitedObject != null)
				{
					if (this._hitedGameObject != null && GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
					{
						isPlayer = (this._hitedGameObject == GameMode.instance.GlobalPlayer.gameObject);
					}

					// Damage is applied only by the side that owns the shot: no vehicle, the
					// global player, or a non-network vehicle. This keeps networked copies from
					// counting a hit twice.
					if (this.Vehicle == null || (this.Vehicle != null && this.Vehicle._isGlobalPlayer == true) || (this.Vehicle != null && this.Vehicle._isNetPlayer == false))
					{
						float num = UnityEngine.Random.Range(this._bulletDamage[0], this._bulletDamage[1]);
						
						// Networked targets take damage through VehShip calls. Objects without a
						// PhotonView get AddDamage through SendMessage.
						if (this._hitedGameObject.GetComponent<PhotonView>() != null)
						{
							// A bullet with no shooter damages through the target's own VehShip,
							// and only when that ship is local.
							if (this.Vehicle == null)
							{
								VehShip vehShip = this._hitedGameObject.GetComponent<VehShip>();

								if (vehShip != null && (vehShip._isGlobalPlayer == true || vehShip._isNetPlayer == false))
								{
									vehShip.NetworkDamageHim(this._hitedGameObject, num, this.weaponName);
								}
							}
							else
							{
								// AI shooters call the target's DamageMe directly, not the network
								// path.
								if (this.Vehicle.IsAIPlayer() == true)
								{
									object[] array = new object[]
									{
										num,
										0,
										0,
										this.weaponName
									};
									
									VehShip vehShip2 = this._hitedGameObject.GetComponent<VehShip>();
									
									if (vehShip2 != null)
									{
										vehShip2.DamageMe(array, string.Empty, null);
									}
								}
								else
								{
									this.Vehicle.NetworkDamageHim(this._hitedGameObject, num, this.weaponName);
									this.Vehicle.HitHighlight(this._hitedGameObject, num);
								}
							}
						}
						else
						{
							this._hitedObject.SendMessage("AddDamage", num);
						}
					}
				}

				// Ground hits set _hitedGameObject without _hitedObject, so they get an end effect
				// but no damage.
				if (this._hitedGameObject != null)
				{
					switch (this._hitedGameObject.tag)
					{
						case "Water":
							if (this._BulletWaterEndEffect != null)
							{
								Instantiate(this._BulletWaterEndEffect, base.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0)));
							}
							break;
						default:
							// The normal impact effect is suppressed when the local player's own
							// object was hit.
							if (this._BulletEndEffect != null && !isPlayer)
							{
								Instantiate(this._BulletEndEffect, base.transform.position, base.transform.rotation);
							}
							break;
					}
				}
			}
			else if (this._bulletDetonateOnExpired == true)
			{
				if (this._BulletEndEffect != null)
				{
					Instantiate(this._BulletEndEffect, base.transform.position, base.transform.rotation);
				}
			}

			CheckRadiusDamage();

			if (this.SpewerBullet != null && this.SpewerCount > 0)
			{
				// Each child bullet gets an equal share of this bullet's damage when auto-split is
				// on. Example: a 20–20 range with 4 children gives 5–5 each. Children skip
				// aim-on-init.
				for (int i = 0; i < this.SpewerCount; ++i)
				{
					var gm = Instantiate(this.SpewerBullet, base.transform.position, base.transform.rotation) as GameObject;
					var gmb = gm.GetComponent<WeapBullet>();
					if (gmb != null && this.Weapon != null)
					{
						var item = this.Weapon.GetComponent<BB_Item>();

						var dmg1 = this.AutoCalculateSpewerDamage ? this._bulletDamage[0] / SpewerCount : gmb._bulletDamage[0];
						var dmg2 = this.AutoCalculateSpewerDamage ? this._bulletDamage[1] / SpewerCount : gmb._bulletDamage[1];

						gmb.SetProjectileInfo(this.Vehicle, this.Weapon, this.Targetibles, dmg1, dmg2, item.GetItemName(), false);
					}
				}
			}

			// The trail is unparented and outlives the bullet by _trailDestroyDelay, so it does
			// not vanish with it.
			if (this.Trail != null && this.Trail.activeInHierarchy == true)
			{
				this.Trail.transform.SetParent(null);
				Destroy(this.Trail, this._trailDestroyDelay);
			}

		   
			Destroy(base.gameObject);
		}
		else
		{
			if (this.Vehicle != null)
			{
				if (this._bulletDistanceDetonate == true)
				{
					// Proximity detonation runs only for the global player's bullets or for guided
					// ones. It calls Hit with an empty RaycastHit.
					if (this.Vehicle._isGlobalPlayer || _bulletGuidance)
					{
						if (this.Targetibles != null && this.Targetibles.Target != null)
						{
							if (Vector3.Distance(this.Targetibles.Target.transform.position, transform.position) < _bulletDistanceDetonateRadius)
							{
								var fobjects = this.Targetibles.Target.GetComponent<FireableObjects>();
								this.Hit(fobjects, this.Targetibles.Target.gameObject, new RaycastHit());
							}
						}
					}
				}
			}

			if (this.Vehicle == null || (this.Vehicle != null && (this.Vehicle._Optimize == false || this.Vehicle.IsAIPlayer())))
			{
				RaycastHit hit;
				hit = new RaycastHit();
				// The ray reaches speed/20 ahead, e.g. 2 units at speed 40. This check is skipped
				// for optimized non-AI vehicles.
				if (Physics.Raycast(new Ray(base.transform.position, base.transform.forward), out hit, this._bulletSpeed / 20f))
				{
					this.Hit(hit.collider.gameObject.GetComponent<FireableObjects>(), hit.collider.gameObject, hit);
				}
			}
		}
	}

	/// <summary>
	/// Only the global player's bullets deal area damage. Targets skipped: this object, ships that
	/// are missing or dead, players whose Photon "team" property matches the pilot's team, and
	/// anyone the line-of-sight ray does not reach first.
	/// </summary>
	void CheckRadiusDamage()
	{
		if (RadiusDamageDistance > 0 && Vehicle != null && Vehicle._isGlobalPlayer == true)
		{
			var pls = FindObjectsOfType(typeof(Player)) as Player[];

			if (pls == null)
				return;

			foreach (var pl in pls)
			{
				if (pl.gameObject == gameObject)
					continue;

				var destr = pl.gameObject.GetComponent<VehShip>();
				if (destr == null || destr.Vehicle_GetDeathStatus() == true)
					continue;

				var rad = Vector3.Distance(transform.position, pl.transform.position);
				if (rad > RadiusDamageDistance)
					continue;

				var view = pl.gameObject.GetPhotonView();
				if (view != null)
				{
					var player = PhotonPlayer.Find(view.ownerId);
					if (player != null && player.customProperties.ContainsKey("team") == true && (int)player.customProperties["team"] == Vehicle.Pilot.Plyer_GetTeam())
					{
						continue;
					}
				}

				RaycastHit hit;
				if (Physics.Raycast(new Ray(transform.position, pl.transform.position - transform.position), out hit))
				{
					if (hit.collider.gameObject != pl.gameObject)
						continue;
				}

				// Linear falloff. Example: RadiusDamageDistance 100 and a target 25 away give 1 -
				// 0.25 = 0.75 of a random roll.
				var dmg = Mathf.Abs(1 - (1 / RadiusDamageDistance) * rad) * UnityEngine.Random.Range(_bulletDamage[0], _bulletDamage[1]);

				if (destr._fireable != null && destr._fireable.GetCanHit())
					dmg = dmg * 0.5f;

				Vehicle.NetworkDamageHim(pl.gameObject, dmg, this.weaponName);
				Vehicle.HitHighlight(pl.gameObject, dmg);
			}
		}
	}

	/// <summary>
	/// Hit is reached from the forward raycast or the proximity check. It never applies damage
	/// itself; it records the target and ends the lifetime, and FixedUpdate does the rest.
	/// </summary>
	private void Hit(FireableObjects c, GameObject g, RaycastHit hit)
	{
		if (c != null)
		{
			// A hittable object that cannot be hit right now only turns off guidance, unless
			// BulletSkipAero is set. The shooter's own ship is never recorded as a target.
			if (c.GetCanHit() == false || this.BulletSkipAero == true)
			{
				if (this.Vehicle == null || (this.Vehicle != null && g != this.Vehicle.gameObject))
				{
					this._hitedObject = c;
					this._hitedGameObject = g;
					this.Detonate(true);
				}
			}
			else
			{
				this.ActivateGuidance(false);
			}
		}
		else if (g != null)
		{
			this.Detonate(true);
			bool fxState = true;
			if (BB_Settings.instance != null)
			{
				fxState = BB_Settings.instance.GetFxState();
			}

			bool useScorch = true;
			switch (g.tag)
			{
				case "Water":
					useScorch = false;
					break;
			}

			if (useScorch == true && this._BulletScorch != null && this.Vehicle != null && this.Vehicle._Optimize == false && fxState == true)
			{
				// The scorch is shifted slightly along the surface normal so it sits just off the
				// surface, and is rotated to match the surface normal.
				GameObject gameObject = Instantiate(this._BulletScorch, hit.point + hit.normal * 0.001f, Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
				Destroy(gameObject, this._scorchDestroyDelay);
				if (gameObject != null)
				{
					// Parenting the scorch keeps it on the object if that object moves.
					gameObject.transform.parent = g.transform;
				}
			}

			this._hitedGameObject = g;
		}
	}

	/// <summary>
	/// Start reads the vehicle, the targets and the aim-on-init flag, so this must run before the
	/// bullet's first frame. The caller's guidanceOnInit counts only for the global player; others
	/// keep the prefab value.
	/// </summary>
	public void SetProjectileInfo(VehShip _Vehicle = null, VehWeapon _Weapon = null, VehicelTargetibles targ = null, float dmg1 = 0f, float dmg2 = 0f, string weaponN = "", bool guidanceOnInit = true)
	{
		this.Weapon = _Weapon;
		this.Vehicle = _Vehicle;
		this.Targetibles = targ;

		if (this.Targetibles != null && this.Targetibles.Target != null)
		{
			this._targetingVehicle = this.Targetibles.Target.GetComponent<VehShip>();
		}

		// A guided bullet registers itself with the target ship's alert detector.
		if (this._bulletGuidance == true && this._targetingVehicle != null)
		{
			AircraftAlertDetector alert = _targetingVehicle._alertDetector;
			if (alert != null)
			{
				alert.AddAlert(this);
			}
		}

		this._bulletDamage[0] = dmg1;
		this._bulletDamage[1] = dmg2;

		this.weaponName = weaponN;

		if (Vehicle != null)
		{
			if (Vehicle._isGlobalPlayer == true)
			{
				_bulletGuidanceOnInit = guidanceOnInit;
			}
		}

		if (_tvCamera != null && _Vehicle != null && _Vehicle._isGlobalPlayer == true )
		{
			_tvCamera.Initialize();
		}
	}

	private void Projectile_CalculateFireRange()
	{
	}

	public float Projectile_GetFirePower()
	{
		return (this._bulletDamage[0] + this._bulletDamage[1]) / 2.0f;
	}

	public float Projectile_GetFireRange()
	{
		// Uses the remaining lifetime, so the range shrinks in flight. Example: 30 s × 40 = 1200
		// at launch.
		return this._timeToLive * this._bulletSpeed;
	}

	private void ActivateGuidance(bool state = true)
	{
		this._bulletGuidanceActivated = state;
	}

	private void Detonate(bool hit = true)
	{
		this._timeToLive = -1f;
		this._Hit = hit;
	}

	/// <summary>
	/// Aim point = current target position + intercept time × relative velocity × interceptFactor.
	/// A factor of 0 aims at the current target position, and 1 gives full lead.
	/// </summary>
	public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity, float interceptFactor)
	{
		Vector3 a = targetVelocity - shooterVelocity;
		float num = WeapBullet.FirstOrderInterceptTime(shotSpeed, targetPosition - shooterPosition, a);
		return targetPosition + num * a * interceptFactor;
	}

	/// <summary>
	/// Solves |P + V·t| = shotSpeed·t, i.e. (V·V − s²)t² + 2(V·P)t + P·P = 0. It returns the
	/// smallest positive root and falls back to 0 when no intercept exists or the relative velocity
	/// is near zero.
	/// </summary>
	public static float FirstOrderInterceptTime(float shotSpeed, Vector3 targetRelativePosition, Vector3 targetRelativeVelocity)
	{
		float num = targetRelativeVelocity.sqrMagnitude;
		if (num < 0.001f)
		{
			return 0.0f;
		}
		float num2 = num - shotSpeed * shotSpeed;
		// When the speeds nearly match, the quadratic term vanishes and the linear solution is
		// used, clamped at zero.
		if (Mathf.Abs(num2) < 0.001f)
		{
			float num3 = (-targetRelativePosition.sqrMagnitude / (2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition)));

			return Mathf.Max(num3, 0f);
		}
		float num4 = 2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition);
		float sqrMagnitude = targetRelativePosition.sqrMagnitude;
		float num5 = num4 * num4 - 4f * num2 * sqrMagnitude;
		if (num5 > 0f)
		{
			float num6 = (-num4 + Mathf.Sqrt(num5)) / (2f * num2);
			float num7 = (-num4 - Mathf.Sqrt(num5)) / (2f * num2);
			if (num6 > 0f)
			{
				if (num7 > 0f)
				{
					return Mathf.Min(num6, num7);
				}
				return num6;
			}
			else
			{
				return Mathf.Max(num7, 0f);
			}
		}
		else
		{
			if (num5 < 0f)
			{
				return 0f;
			}
			return Mathf.Max(-num4 / (2f * num2), 0f);
		}
	}
}
