/*
 * Aims a turret at the first entry of a target list supplied from outside and fires its own copy
 * of a weapon. Start clones the assigned weapon under the turret. Each Update first asks that
 * weapon to fire if the previous frame found the barrel on target, then yaws the body around its
 * up axis and pitches the gun toward the target. Death spawns an effect and destroys the object
 * once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TurretAritifitialInteligence : MonoBehaviour 
{
	[Header("Assign weapon for setup")]
	public VehWeapon _weapon;

	public Transform _turretGun;

	public List<Transform> _firePoint; // can be assigned by listing

	private List<VehicelTargetibles> _currentTargetableList;
	
	public List<VehicelTargetibles> CurrentTargetList
	{
		get
		{
			return _currentTargetableList;
		}
		set
		{
			_currentTargetableList = value;
		}
	}

	[Header("Death effect")]
	public GameObject _deathEffect;
	private bool _isDead;

	private bool _turretOnTarget;

	private Quaternion qTurret;
	private Quaternion qGun;
	private Quaternion qGunStart;

	private float turretRotationSpeed = 25;
	private Vector3 eulerToTarget = Vector3.zero;

	void Start () 
	{
		SetupWeapon();
	}

	private void SetupWeapon()
	{
		// The inspector reference serves as a template: the copy is parented to the turret and
		// replaces _weapon from here on.
		GameObject obj = Instantiate(_weapon.gameObject, transform.position, transform.rotation) as GameObject;
		if(obj == null)
		{
			Debug.LogError("Not instantiated");
			return;
		}
		obj.transform.parent = transform;

		_weapon = obj.GetComponent<VehWeapon>();
		_weapon.FirePoints = _firePoint.ToArray();
		// The copy starts not firing; UpdateFire decides each frame.
		_weapon._openFire = false;
	}

	private VehicelTargetibles GetPrimaryTarget()
	{
		if(_currentTargetableList != null && _currentTargetableList.Count > 0)
		{
			// Usual First()
			return _currentTargetableList.First();
		}
		return null;
	}

	private void UpdateFire()
	{
		bool fire = false;

		VehicelTargetibles target = GetPrimaryTarget();
		// _turretOnTarget comes from the previous Update, so firing lags aim by one frame.
		fire = target != null && target.Target != null && _turretOnTarget;

		// Called every frame, with false when there is nothing to shoot, and always given the
		// whole target list.
		_weapon.Weapon_Fire(fire, CurrentTargetList);
	}

	void Update ()
	{
		UpdateFire();
		#region Target
		VehicelTargetibles target = GetPrimaryTarget();
		if(target == null || target.Target == null)
		{
			return;
		}
		#endregion Target

		#region Turret rotating left-right
		// Height of the target above the turret's plane, measured along its up axis.
		float tYPos = Vector3.Dot(transform.up, target.Target.transform.position - transform.position);
		// Removing that height projects the target onto the turret's plane, so the look rotation
		// below turns only around up.
		Vector3 tVec = target.Target.transform.position - transform.up * tYPos;
		
		qTurret = Quaternion.LookRotation(tVec - transform.position, transform.up);
		// Turns at most 25 degrees per second.
		transform.rotation = Quaternion.RotateTowards(transform.rotation, qTurret, turretRotationSpeed * Time.deltaTime);
		#endregion Turret rotating left-right

		#region Turret rotating up-down
		// Local elevation triangle: a target 10 units up at 10 units horizontal distance gives a
		// 45-degree pitch.
		Vector3 tVec2 = new Vector3(0f, tYPos, (tVec - transform.position).magnitude);
		qGun = Quaternion.LookRotation(tVec2);

		// Turret rotating up-down
		if(_turretGun != null)
		{
			// Не забивать проц, если поворот пушки бесполезен
			if(Quaternion.Angle(qGunStart, qGun) > 5.0f)
			{
				_turretGun.localRotation = Quaternion.RotateTowards(_turretGun.transform.localRotation, qGun, turretRotationSpeed * Time.deltaTime);
			}

			Vector3 dirToPlayer = transform.InverseTransformDirection((target.Target.transform.position - transform.position).normalized);
			Quaternion quatProj = Quaternion.LookRotation(dirToPlayer , Vector3.up);

			// On target when the local yaw is within 10 degrees either way; DeltaAngle maps 355 to
			// -5. Without a gun transform this stays false and the turret never fires.
			_turretOnTarget = Mathf.Abs(Mathf.DeltaAngle(0f, quatProj.eulerAngles.y)) <= 10.0f;
		}
		#endregion Turret rotating up-down
	}

	public void SetCurrentTargets(List<VehicelTargetibles> targets)
	{
		CurrentTargetList = targets;
	}

	protected void Damage()
	{
		if(_isDead)
		{
			return;
		}

		// HIT
		if(GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
		{
			// A hit only flashes a highlight for this turret on the local ship; this method tracks
			// no health.
			GameMode.instance.GlobalPlayer.Vehicle.HitHighlight(gameObject, 1.0f);
		}
	}

	public void Death() 
	{
		// Blocks a second death in the same frame, before Destroy takes effect at the end of the
		// frame.
		if(_isDead)
		{
			return;
		}

		_isDead = true;
		
		if(_deathEffect != null)
		{
			Instantiate(_deathEffect.gameObject, transform.position, transform.rotation);
		}

		Destroy(gameObject);
	}
}
