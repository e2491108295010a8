/*
 * Scrolls a lily pad down the screen. When it reaches yCordOfNextSpawn it spawns one copy of
 * lilyPad near yCordSpawnpoint on the opposite side, and it destroys itself once below
 * yCordForLilyPadDestroy.
 */
using UnityEngine;

public class LilyPad : MonoBehaviour
{
    public bool spawnedNextLilyPad;
    public bool spawnOnRightSide;

    public float movespeed;
    public float yCordSpawnpoint;
    public float yCordOfNextSpawn;
    public GameObject lilyPad;
    public float yCordForLilyPadDestroy;
    public float xCordLeftSpawnBound;
    public float xCordMiddleSpawnBound;
    public float xCordRightSpawnBound;
    public float yCordSpawnRandomRange;

    private void Update() {
        transform.Translate(0, -movespeed * Time.deltaTime, 0);

        if(transform.position.y <= yCordOfNextSpawn)
        {
            // spawnedNextLilyPad limits each pad to one successor, since the y check stays true on
            // every later frame.
            if(spawnedNextLilyPad == false)
            {
                SpawnNextLilyPad();

            }
        }

        if(transform.position.y <= yCordForLilyPadDestroy)
        {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Sides alternate because each new pad gets the opposite spawnOnRightSide. The 0.1 margin
    /// keeps pads off the middle bound, e.g. a right pad's x falls between middle + 0.1 and the
    /// right bound.
    /// </summary>
    void SpawnNextLilyPad() {
        if(spawnOnRightSide == true)
        {
            GameObject nextLilyPad = Instantiate(lilyPad, new Vector3(Random.Range(xCordMiddleSpawnBound + 0.1f, xCordRightSpawnBound), yCordSpawnpoint +Random.Range(-yCordSpawnRandomRange, yCordSpawnRandomRange), 0.0f), Quaternion.Euler(0, 0, 0));
            nextLilyPad.name = "LilyPadRight";
            // Enabled on the copy so the frog's raycast can hit it, whatever the collider state of
            // the copied object.
            nextLilyPad.GetComponent<CircleCollider2D>().enabled = true;
            nextLilyPad.GetComponent<LilyPad>().spawnOnRightSide = false;
        }
        else
        {
            GameObject nextLilyPad = Instantiate(lilyPad, new Vector3(Random.Range(xCordLeftSpawnBound, xCordMiddleSpawnBound - 0.1f), yCordSpawnpoint + Random.Range(-yCordSpawnRandomRange, yCordSpawnRandomRange), 0.0f), Quaternion.Euler(0,0,0));
            nextLilyPad.name = "LilyPadLeft"; 
            nextLilyPad.GetComponent<CircleCollider2D>().enabled = true;
            nextLilyPad.GetComponent<LilyPad>().spawnOnRightSide = true;
        }
        spawnedNextLilyPad = true;
    }
}
