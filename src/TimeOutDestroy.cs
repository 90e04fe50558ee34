/*
 * Destroys its object once an inspector-set countdown runs out, and reports the time left.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Helper/Destructor")]
public class TimeOutDestroy : MonoBehaviour
{
	public float _delaytime;
	private float _delayTimeMax;

	void Start()
	{
		_delayTimeMax = _delaytime;
	}

	void Update()
	{
		_delaytime -= Time.deltaTime;

		if (_delaytime <= 0)
			Destroy(gameObject);
	}

	public float GetTimer()
	{
		return _delaytime;
	}

	public float GetProcent()
	{
		// Fraction of the time remaining, from 1 down to 0: a 4-second delay reads 0.75 after one
		// second.
		return _delaytime / _delayTimeMax;
	}
}
