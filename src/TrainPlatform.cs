/*
 * Lets the player land on this object and then carries them along with it. The collider stays off
 * until the player is falling from above y 30 within 15 units of this object horizontally, with
 * Switches[8] set. The player must also stand outside the x range -7 to 57. On contact the
 * player's control and physics are turned off and the scene's sprites are redrawn in a new layer
 * order. The player is then parented here, so they follow this object's transform.
 */
using UnityEngine;

public class TrainPlatform : MonoBehaviour
{
    GameObject player;
    BoxCollider2D collision;
    Globals globalsScr;
    void Start()
    {
        globalsScr = GameObject.Find("Globals").GetComponent<Globals>();
        player = GameObject.Find("Player");            
        collision = GetComponent<BoxCollider2D>();
        // Starts disabled so the player can pass through it until Update's conditions hold.
        collision.enabled = false;       
    }

    void Update()
    {
        
        if (player.transform.position.y > 30 && player.transform.position.x > transform.position.x - 15 && player.transform.position.x < transform.position.x + 15 &&
            player.GetComponent<Rigidbody2D>().velocity.y < 0 && globalsScr.Switches[8])
        {
            // The collider stays off while the player is between x -7 and 57, even when the other
            // checks pass.
            if(player.transform.position.x > 57 || player.transform.position.x < -7)
            {
                collision.enabled = true;
            }
            else
            {
                collision.enabled = false;
            }
        }
        else
        {
            collision.enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // In this method collision is the parameter, not the BoxCollider2D field of the same name.
        if (collision.tag == "Player")
        {
            player.GetComponent<PlayerMovement>().active = false;
            player.GetComponent<Rigidbody2D>().gravityScale = 0;
            player.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            // Zero gravity, zero velocity and a kinematic body keep physics from pulling the
            // player off the parent they are about to get.
            player.GetComponent<Rigidbody2D>().isKinematic = true;
            player.GetComponent<PlayerMovement>().myAnimator.SetFloat("speed", 0);

            if (player.GetComponent<PlayerMovement>().facingRight)
            {
                player.GetComponent<PlayerMovement>().ChangeDirection();
            }

            GameObject.Find("TrainBuilding").GetComponent<SpriteRenderer>().sortingOrder = 5;
            GameObject.Find("Support_Beam").GetComponent<SpriteRenderer>().sortingOrder = 5;

            GameObject.Find("Console").GetComponent<SpriteRenderer>().sortingOrder = 6;
            GameObject.Find("Train_Building").GetComponent<SpriteRenderer>().sortingOrder = 6;

            GameObject.Find("Conveyer_Opening(L&R)").GetComponent<SpriteRenderer>().sortingOrder = 7;
            GameObject.Find("Conveyer_Opening(L&R) (1)").GetComponent<SpriteRenderer>().sortingOrder = 7;

            GameObject.Find("Conveyer_Belt (1)").GetComponent<SpriteRenderer>().sortingOrder = 8;
            GameObject.Find("Conveyer_Belt").GetComponent<SpriteRenderer>().sortingOrder = 8;

            GameObject.Find("front_fence").GetComponent<SpriteRenderer>().sortingOrder = 8;

            // From here on the player's position follows this object.
            player.transform.SetParent(transform);
        }
    }
}
