using UnityEngine;

/// <summary>
/// Tints the arrow to show whether the frog's jump cooldown has run out.
/// </summary>
public class ArrowTimeOut : MonoBehaviour
{
    public Frog AUTO_TheFrog_Script;
    public SpriteRenderer AUTO_MySpriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        AUTO_TheFrog_Script = FindObjectOfType<Frog>();
        AUTO_MySpriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The counter goes below zero only once the cooldown has fully elapsed, matching the jump
        // check in Frog.
        if(AUTO_TheFrog_Script.jumpCooldownCounter < 0)
        {
            AUTO_MySpriteRenderer.color = new Color(0,1,0,1);
        }
        else
        {
            AUTO_MySpriteRenderer.color = new Color(1,0,0,0.1f);            
        }
    }
}
