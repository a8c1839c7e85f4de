/*
 * Moves the player sideways from the Horizontal axis.
 */
using UnityEngine;

public class PlayerMovement2D : MonoBehaviour
{
    [Range(1,10)]
    public float PlayerSpeed = 1f;

    private Rigidbody2D _playerRigidBody;
    private float _horizontalMovement;
    void Awake()
    {
        _playerRigidBody = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        if(_playerRigidBody == null)
        {
            Debug.LogWarning("This object do not contain Rigidbody2D");
        }
    }
    void Update()
    {
        _horizontalMovement = Input.GetAxis("Horizontal");
        // Vertical velocity is forced to zero, so height only changes through the elevator; an
        // axis of 0.5 at speed 4 gives 2 units a second.
        _playerRigidBody.velocity = new Vector2(_horizontalMovement*PlayerSpeed,0);
    }
}
