/*
 * Runs the player frog. Each frame it eases toward the lily pad it last landed on, swaps between
 * sitting and hopping sprites depending on how far it moved, and tells ArrowRotation which side to
 * sweep. A click raycasts from the frog toward the arrow, but only once the cooldown counter is
 * below zero. A pad that is hit becomes the new target, loses its collider and adds a point to the
 * GameManager score. Dropping below yCordForGameOver calls Game_SceneManager.GameOver.
 */
using UnityEngine;

public class Frog : MonoBehaviour
{
    public float movespeed;
    public float yCordForGameOver;
    public float jumpCooldown;
    public float jumpCooldownCounter;

    public Transform AUTO_MyTransform;
    public ArrowRotation AUTO_ArrowRotation;
    public GameObject AUTO_ArrowGameObject;
    public GameObject AUTO_Frog_Graphics;
    public GameObject AUTO_FrogHop_Graphics;
    public GameManager AUTO_GameManager;
    public Game_SceneManager AUTO_Game_SceneManager;

    public LayerMask whatToHit;
    public Transform onLilyPadTransform;
    public double rotation;

    private float oldXPosition = 2;
    private float nowXPosition = 2;

    // Start is called before the first frame update
    void Start()
    {
        AUTO_MyTransform = GetComponent<Transform>();
        AUTO_ArrowRotation = FindObjectOfType<ArrowRotation>();
        AUTO_ArrowGameObject = GameObject.FindGameObjectWithTag("Arrow");
        AUTO_Frog_Graphics = GameObject.Find("Frog_Graphics");
        AUTO_FrogHop_Graphics = GameObject.Find("FrogHop_Graphics");
        AUTO_GameManager = FindObjectOfType<GameManager>();
        AUTO_Game_SceneManager = FindObjectOfType<Game_SceneManager>();
        AUTO_GameManager.AUTO_DisplayedScore = GameObject.Find("Score");
        jumpCooldownCounter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity treats a destroyed object as null, so this finds the GameManager again and rebinds
        // the score text if the reference is lost.
        if(AUTO_GameManager == null)
        {
            AUTO_GameManager = FindObjectOfType<GameManager>();
            AUTO_GameManager.AUTO_DisplayedScore = GameObject.Find("Score");
        }
        // A frog at x >= 0 sweeps the arrow over the left range; otherwise it uses the right
        // range.
        if(transform.position.x >= 0)
        {
            AUTO_ArrowRotation.hoppingRight = false;
        }
        else{
            AUTO_ArrowRotation.hoppingRight = true;
        }
        // Each frame covers a fraction movespeed * deltaTime of the remaining distance, e.g. 5 *
        // 0.02 = 10%, so the frog slows down as it nears the pad.
        transform.position = Vector3.Lerp(transform.position, onLilyPadTransform.position, movespeed * Time.deltaTime);
        
        nowXPosition = transform.position.x;

        // Moving more than 0.02 units in one frame counts as a hop and shows the hop sprite,
        // turned by the angle FrogJump stored.
        if(Mathf.Abs(nowXPosition - oldXPosition) > 0.02f)
        {
            AUTO_FrogHop_Graphics.transform.rotation = Quaternion.Euler(0, 0, (float)-rotation);
            AUTO_Frog_Graphics.GetComponent<SpriteRenderer>().enabled = false;
            AUTO_FrogHop_Graphics.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            AUTO_Frog_Graphics.GetComponent<SpriteRenderer>().enabled = true;
            AUTO_FrogHop_Graphics.GetComponent<SpriteRenderer>().enabled = false;
        }

        oldXPosition = nowXPosition;

        jumpCooldownCounter -= Time.deltaTime;

        // The counter keeps falling every frame. A click only counts once it is below zero, and
        // the counter then restarts from jumpCooldown. ArrowTimeOut uses the same test to color
        // the arrow.
        if (Input.GetMouseButtonDown(0) && jumpCooldownCounter < 0f) {
            FrogJump();
            jumpCooldownCounter = jumpCooldown;
        }
        if(AUTO_ArrowRotation.hoppingRight)
        {
            AUTO_Frog_Graphics.GetComponent<Transform>().SetPositionAndRotation(transform.position, Quaternion.Euler(0,0,-45));
        }
        else
        {
            AUTO_Frog_Graphics.GetComponent<Transform>().SetPositionAndRotation(transform.position, Quaternion.Euler(0,0,45));            
        }
        if(transform.position.y < yCordForGameOver)
        {
            AUTO_Game_SceneManager.GameOver();
        }
    }

    void FrogJump()
    {
        Vector2 arrowPosition = new Vector2(AUTO_ArrowGameObject.transform.position.x, AUTO_ArrowGameObject.transform.position.y);
        Vector2 frogPosition = new Vector2(transform.position.x, transform.position.y);
        RaycastHit2D hit = Physics2D.Raycast(frogPosition, arrowPosition - frogPosition, 10f, whatToHit);

        if(hit.collider != null)
        {
            var padTransform = hit.collider.GetComponent<Transform>();
            if(padTransform != null)
            {
                onLilyPadTransform = padTransform;
                // The angle comes from the x-over-y offset between frog and pad, scaled by the
                // constant. Update negates it and uses it as the hop sprite's z rotation.
                rotation = 57.27923627684964 * Mathf.Atan((onLilyPadTransform.position.x - transform.position.x)/(onLilyPadTransform.position.y - transform.position.y));
                // Disabling the pad's collider stops the same pad from being hit and scored again.
                hit.collider.GetComponent<CircleCollider2D>().enabled = false;
                AUTO_GameManager.score = AUTO_GameManager.score + 1;
            }
        }
    }
}
