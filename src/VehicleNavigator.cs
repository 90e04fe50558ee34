/*
 * Turns this object each physics tick to face a goal. With a mission, the goal is the current
 * objective's location; otherwise, when the game mode number is 2 or less, it is the first entry
 * in GameMode's targets that differs from the target field. Activate hides or shows the mesh
 * renderers and their colliders.
 */
using UnityEngine;

public class VehicleNavigator : MonoBehaviour
{
    public Targetable target;
    public BB_Mission Mission;
    public GameObject g;
    public bool isActivated = true;

    void FixedUpdate()
    {
        // The mode number is read only when no mission is set, because the check stops at the
        // first true condition.
        if (Mission != null || GameMode.instance.GetCurrentMode() <= 2)
        {
            if (isActivated)
            {
                if (Mission != null)
                {
                    g = Mission.GetCurrentObjective().GetObjectiveLocation();
                }
                else
                {
                    // When no entry differs from the target field, g keeps its previous value and
                    // the object keeps facing it.
                    foreach (Targetable t in GameMode.instance.Targets)
                    {
                        if (target != t)
                        {
                            g = t.gameObject;
                            break;
                        }
                    }
                }

                if (g != null)
                {
                    transform.LookAt(g.transform);
                }
            }
        }
    }

    public void Activate(bool state)
    {
        isActivated = state;

        // Only children with a MeshRenderer are toggled, and their colliders only if one is
        // present.
        Transform[] trs = GetComponentsInChildren<Transform>();

        foreach (Transform t in trs)
        {
            if (t.GetComponent<MeshRenderer>() != null)
            {
                t.renderer.enabled = state;

                if (t.collider != null)
                {
                    t.collider.enabled = state;
                }
            }
        }
    }

    public void DeleteSelf()
    {
        Destroy(gameObject);
    }

    public GameObject GetTarget()
    {
        return g;
    }
}
