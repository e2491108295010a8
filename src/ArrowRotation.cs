/*
 * Swings the arrow back and forth by setting its Rigidbody2D angular velocity every frame. The
 * sweep range depends on hoppingRight, which Frog sets from which side of the screen the frog is
 * on.
 */
using UnityEngine;

public class ArrowRotation : MonoBehaviour
{
    public float rotationSpeed;
    public bool hoppingRight;
    public Rigidbody2D AUTO_MyRigidbody;
    private float rotationSpeedUsed;
    private float rotation;

    // Start is called before the first frame update
    void Start()
    {
        AUTO_MyRigidbody = GetComponent<Rigidbody2D>();
        rotationSpeedUsed = rotationSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        rotation = transform.rotation.eulerAngles.z;

        // The speed sign flips only at the range edges and is kept in between. For example,
        // hopping right from z=100, the last direction holds until z passes 190, then the arrow
        // turns back toward 80.
        if (hoppingRight)                   //Hopping right
        {
            if (rotation < 80)
            {
                rotationSpeedUsed = rotationSpeed;
            }
            if (rotation > 190)
            {
                rotationSpeedUsed = -rotationSpeed;
            }
        }
        else                                //Hopping left
        {
            if (rotation > 280)
            {
                rotationSpeedUsed = -rotationSpeed;
            }
            if (rotation < 170)
            {
                rotationSpeedUsed = rotationSpeed;
            }
        }

        AUTO_MyRigidbody.angularVelocity = rotationSpeedUsed;
    }
}
