using UnityEngine;

/// <summary>
/// Marks a vehicle as computer-driven: it is neither the global player nor a net player, and its
/// vehicle calls its network methods directly.
/// </summary>
public class AritifitialInteligence : MonoBehaviour
{
}
