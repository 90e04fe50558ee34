using UnityEngine;

/// <summary>
/// Paints the ship model: every renderer below it takes the camouflage material, except the
/// glass and parts tagged "SkipMaterial".
/// </summary>
public class ShipCamo : MonoBehaviour
{
    public Material Camouflage
    {
        set
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            {
                if (r.name == "Glass" || r.tag == "SkipMaterial")
                    continue;

                r.material = value;
            }
        }
    }
}
