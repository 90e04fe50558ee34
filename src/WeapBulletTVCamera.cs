/*
 * Activates the bullet's camera and hands it to the scene's TV-missile UI controller, if one
 * exists; WeapBullet calls Initialize for global-player shots.
 */
using UnityEngine;

public class WeapBulletTVCamera : MonoBehaviour 
{
	[Header("Setup TV camera")]
	public Camera _tvCamera;

	private WeapBullet _currentBullet;

	private UiPlayerTVMissileController uiPlayerTvMissileController;

	public void Initialize()
	{
		uiPlayerTvMissileController = FindObjectOfType<UiPlayerTVMissileController>();
		if (uiPlayerTvMissileController != null)
		{
			_tvCamera.gameObject.SetActive(true);
			uiPlayerTvMissileController.SetCurrentCamera(this);
		}
	}
}
