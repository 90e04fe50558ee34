using UnityEngine;

/// <summary>
/// Shows the view of the player's TV-guided missile while it flies; the view hides when the
/// missile is gone.
/// </summary>
public class UiPlayerTVMissileController : MonoBehaviour
{
    public GameObject _view;

    [HideInInspector]
    public WeapBulletTVCamera CurrentCamera;

    public void SetCurrentCamera(WeapBulletTVCamera cam)
    {
        CurrentCamera = cam;

        if (_view != null)
            _view.SetActive(true);
    }

    void Update()
    {
        if (CurrentCamera == null && _view != null)
            _view.SetActive(false);
    }
}
