using UnityEngine;

/// <summary>
/// Gives a spawned object a random z rotation between the two bounds.
/// </summary>
public class RandomSpawnRotation : MonoBehaviour
{
    public float rotationMinimumDeg;
    public float rotationMaximumDeg;

    // Start is called before the first frame update
    void Start()
    {
        transform.rotation = Quaternion.Euler(0,0, Random.Range(rotationMinimumDeg, rotationMaximumDeg));    
    }

}
