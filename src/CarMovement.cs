/*
 * Sets its 2D rigidbody's velocity to m_Speed leftward every frame, overriding whatever physics
 * changed since.
 */
using UnityEngine;

public class CarMovement : MonoBehaviour
{

    private Rigidbody2D m_Rigidbody;


    [SerializeField] private float m_Speed;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        m_Rigidbody.velocity = Vector2.left * m_Speed;
    }
}
