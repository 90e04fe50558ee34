using UnityEngine;

/// <summary>
/// Marks a weapon prefab that carries upgrade modifications.
/// </summary>
public class BB_Modifications : MonoBehaviour
{
}
