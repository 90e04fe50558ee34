using UnityEngine;

/// <summary>
/// Debris of a destroyed ship. Push throws it (force and torque in its own axes, divided by
/// _mass); it then falls, slows with _drag and is removed after _lifeTime.
/// </summary>
public class Chunk : MonoBehaviour
{
    public float _mass = 1000f;
    public float _drag = 0.5f;
    public float _gravity = 9.81f;
    public float _lifeTime = 10f;

    private Vector3 _velocity;
    private Vector3 _angularVelocity;

    public void Push(Vector3 force, Vector3 torque)
    {
        _velocity += transform.TransformDirection(force) / _mass;
        _angularVelocity += torque / _mass;
        Destroy(gameObject, _lifeTime);
    }

    void Update()
    {
        float dt = Time.deltaTime;

        _velocity += Vector3.down * _gravity * dt;
        _velocity -= _velocity * Mathf.Clamp01(_drag * dt);

        transform.position += _velocity * dt;
        transform.Rotate(_angularVelocity * dt);
    }
}
