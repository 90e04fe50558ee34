using UnityEngine;

/// <summary>
/// Root of the pilot's on-screen controls; HudSystemController hides it in observer mode.
/// </summary>
public class InputHandler : MonoBehaviour
{
}
