// Stand-in for Unity Standard Assets' DepthOfField34 image effect (no rendering here; keeps its focus target).
using UnityEngine;

public class DepthOfField34 : MonoBehaviour
{
    public Transform objectFocus;
}
