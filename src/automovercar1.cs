using UnityEngine;

public class automovercar1 : MonoBehaviour
{
    Rigidbody2D m_Rigidbody;

    [SerializeField]
    private float m_Speed;

    //Use this for initialization
    void Start()
    {
        //Fetch the Rigidbody from the GameObject with this script attached
        m_Rigidbody = GetComponent<Rigidbody2D>();

    }

    //Update is called once per frame
    void Update()
    {
        // Velocity is reset each frame, keeping a constant sideways speed regardless of
        // collisions.
        m_Rigidbody.velocity = Vector3.right * m_Speed;
    }
}
