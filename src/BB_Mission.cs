using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission: objectives done in order. An objective is done once its location is destroyed.
/// </summary>
public class BB_Mission : MonoBehaviour
{
    public List<BB_MissionObjective> Objectives = new List<BB_MissionObjective>();

    /// <summary>
    /// The first objective not yet done; the last one when all are done.
    /// </summary>
    public BB_MissionObjective GetCurrentObjective()
    {
        foreach (BB_MissionObjective objective in Objectives)
        {
            if (objective.GetObjectiveLocation() != null)
                return objective;
        }

        return Objectives[Objectives.Count - 1];
    }
}

[Serializable]
public class BB_MissionObjective
{
    public GameObject _location;

    public GameObject GetObjectiveLocation()
    {
        return _location;
    }
}
