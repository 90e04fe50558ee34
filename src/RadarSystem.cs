using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Radar of the local player: every frame lists the other targets within _range as blips,
/// positions relative to the player's heading scaled to -1..1 (x right, y ahead).
/// </summary>
public class RadarSystem : MonoBehaviour
{
    public GameObject Player;
    public float _range = 1000f;

    [HideInInspector]
    public List<Vector3> Blips = new List<Vector3>();

    void Update()
    {
        Blips.Clear();

        if (Player == null)
            return;

        foreach (Targetable target in GameMode.instance.Targets)
        {
            if (target.gameObject == Player)
                continue;

            Vector3 local = Player.transform.InverseTransformPoint(target.transform.position);
            if (local.magnitude > _range)
                continue;

            Blips.Add(new Vector3(local.x / _range, local.z / _range, 0f));
        }
    }
}
