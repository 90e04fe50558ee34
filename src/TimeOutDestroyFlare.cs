/*
 * Destroys its object after a countdown, and while it runs it can dim an attached LensFlare.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Helper/DestructorFx")]
public class TimeOutDestroyFlare : MonoBehaviour
{
	public float _delaytime;
	
	private LensFlare flr;
	public  bool flare = true;
	public float brithnessSpeed = 0.01f;
	
	void Start()
	{
		if(flare == true)
		{
			flr = GetComponent<LensFlare>();
		}
	}

	void Update()
	{
		_delaytime -= Time.deltaTime;

		if (_delaytime <= 0)
			Destroy(gameObject);
		
		if(flare == true)
		{
			if(flr.brightness > 0)
			{
				// The step is per frame, not per second: 0.01 at 60 fps dims by 0.6 each second,
				// and the last step can go below zero.
				flr.brightness -= brithnessSpeed;
			}
		}
	}
}
