/*
 * Drives a 2D player character, but only while active is true. Update reads button input, fades
 * the interaction prompt and checks for a moving platform underfoot. FixedUpdate applies movement
 * and jumps, and Reset then clears the jump flag. Trigger contacts handle changing stage, picking
 * up or using nearby objects, stomping enemies and losing hearts. Losing the last heart sets
 * active to false, which stops all control. inactiveProcess runs every frame in either state and
 * fades the heart sprites to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    public Animator myAnimator;
    /// <summary>
    /// Allows one extra jump while airborne. A jump from the ground sets it back to true.
    /// </summary>
    public bool canDoubleJump = true;

    private Rigidbody2D myRigidbody;
    private Inventory inventory;
    public float moveSpeed;
    public float upSpeed;
    /// <summary>
    /// Set in Update on a button press and read in FixedUpdate. It is then cleared by Reset, so a
    /// press made between physics steps is not lost.
    /// </summary>
    public bool jump;
    public float jumpForce;
    public bool isJumping;
    /// <summary>
    /// Lets Interact fire only once per press. It is cleared when the action fires and set again
    /// once the axis drops to zero or below.
    /// </summary>
    private bool interactpress = true;

    public bool canInteract;
    public GameObject Interactable;
    public bool active;
    /// <summary>
    /// Alpha of the ButtonPrompt sprite, kept between 0 and 1.
    /// </summary>
    public float showprompt;
    public List<GameObject> HP;
    public GameObject Heart;
    /// <summary>
    /// Alpha shared by every heart sprite in HP, kept between 0 and 1.
    /// </summary>
    float showHP;
    public bool spawndir = true;
    public Vector3 spawnPosition;

    public bool facingRight;
    public float respawning;
    // Start is called before the first frame update
    void Start()
    {
        if (active == true) 
        {
            myAnimator.SetBool("on",true);
        }
        myRigidbody = GetComponent<Rigidbody2D>();
        inventory = GetComponent<Inventory>();
    }

    // Update is called once per frame
    void Update()
    {
        if (active == true)
        {
            // Casts 0.5 units straight down from a point 9.2 units below the transform to find
            // what the character stands on.
            RaycastHit2D collision = Physics2D.Raycast(transform.position + new Vector3(0, -9.2f), new Vector3(0, -15), .5f);
            //check if character if grounded
            if (collision)
            {
                GameObject hit = GameObject.Find(collision.collider.gameObject.name);
                print(hit.tag);
                if (hit.tag == "plat")
                {
                    print("yo");
                    // Moves the character by the platform's mov value on the y axis only.
                    transform.Translate(new Vector3(0, hit.GetComponent<Moving>().mov));
                }
            }
            prompt();
            IsJumping();
            HandleInput();
        }
        inactiveProcess();
    }

    void FixedUpdate()
    {
        if (active == true)
        {
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            HandleMovement(horizontal, vertical);

            Flip(horizontal);

            Reset();
        }
    }
    void inactiveProcess()
    {
        if (active == false)
        {
            
            // Hearts fade out at twice the rate they fade in. A full fade-out takes 0.5 s and a
            // fade-in takes 1 s.
            if (showHP > 0)
            {
                showHP -= Time.deltaTime * 2;
            }
            else
            {
                showHP = 0;
            }
        }
        else
        {
            if (showHP < 1)
            {
                showHP += Time.deltaTime;
            }
            else
            {
                showHP = 1;
            }
        }
        foreach(GameObject heart in HP)
        {
            SpriteRenderer heartSprite = heart.GetComponent<SpriteRenderer>();
            Color visibility = heartSprite.color;
            visibility.a = showHP;
            heartSprite.color = visibility;
        }
    }

    void prompt()
    {
        if (canInteract == true)
        {
            // Fades in over 1 s and out at five times that rate, so from 1 to 0 takes 0.2 s.
            if (showprompt < 1)
            {
                showprompt += Time.deltaTime;
            }
            else
            {
                showprompt = 1;
            }
        }
        else
        {
            if (showprompt > 0)
            {
                showprompt -= Time.deltaTime * 5;
            }
            else
            {
                showprompt = 0;
            }
        }
        // Looks up the prompt object by name on every call.
        SpriteRenderer prompt = GameObject.Find("ButtonPrompt").GetComponent<SpriteRenderer>();
        Color visibility = prompt.color;
        visibility.a = showprompt;
        prompt.color = visibility;
    }

    void HandleMovement(float horizontal, float vertical)
    {
        // Only the horizontal speed is replaced. The vertical speed is kept so gravity and jumps
        // continue.
        myRigidbody.velocity = new Vector2(horizontal * moveSpeed, myRigidbody.velocity.y);

        if (jump && !isJumping)
        {

            // Clearing the vertical speed first makes each jump the same height, even when
            // falling.
            myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, 0f);
            myRigidbody.AddForce(new Vector2(0, jumpForce));
            canDoubleJump = true;
        }
        else if (jump && isJumping && canDoubleJump)
        {
            canDoubleJump = false;

            myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, 0f);
            myRigidbody.AddForce(new Vector2(0, jumpForce));
        }

        myAnimator.SetFloat("speed", Mathf.Abs(horizontal));
    }

    void HandleInput()
    {
        if (Input.GetButtonDown("Jump"))
        {
            jump = true;
        }

        if (Input.GetAxis("Interact") > 0)
        {
            if (interactpress == true)
            {
                interactpress = false;
                if (canInteract == true)
                {
                    
                    // Objects tagged Tutorial also set canInteract, but neither branch acts on
                    // them.
                    if (Interactable.tag == "InventoryItem")
                    {
                        inventory.AddItem(Interactable);
                        canInteract = false;
                    }
                    if (Interactable.tag == "Interactable")
                    {
                        // When Interact returns false, the prompt is hidden and the object cannot
                        // be used again until the player re-enters its trigger.
                        if (Interactable.GetComponent<Interactable>().Interact() == false)
                        {
                            canInteract = false;                            
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            interactpress = true;
        }
         
    }
    private void Reset()
    {
        jump = false;
    }

    void IsJumping()
    {
        // Counts the character as grounded when vertical speed lies within ±0.01. For example,
        // 0.005 gives isJumping false and -0.5 gives true.
        if (myRigidbody.velocity.y < 0.01f && myRigidbody.velocity.y > -0.01f)
        {
            isJumping = false;
        }
        else
        {
            isJumping = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "StageChanger")
        {
            SceneManager.LoadScene("Scene2");
        }
        if (collision.tag == "InventoryItem" || collision.tag == "Interactable" || collision.tag == "Tutorial")
        {
            Interactable = collision.gameObject;
            canInteract = true;
        }
        if (collision.tag == "Enemy")
        {           
            // Hitting an enemy while falling destroys it and bounces the player up by jumpForce.
            // Any other contact costs the last heart.
            if(myRigidbody.velocity.y < 0)
            {
                
                Destroy(collision.gameObject);
                myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, 0f);
                myRigidbody.AddForce(new Vector2(0, jumpForce));             
            }
            else
            {
                
                Destroy(HP[HP.Count - 1]);
                HP.RemoveAt(HP.Count - 1);
                if (HP.Count == 0)
                {
                    // With no hearts left, the inventory is cleared, the hearts are hidden at once
                    // and horizontal speed is stopped.
                    GetComponent<Inventory>().inventoryItems.Clear();
                    respawning = 0;
                    showHP = 0;
                    active = false;

                    Vector2 velocity = myRigidbody.velocity;
                    
                    velocity.x = 0;
                    myRigidbody.velocity = velocity;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Any trigger exit clears canInteract, whichever trigger it was.
        canInteract = false;
    }

    public void Flip(float horizontal)
    {
        // Turns the character whenever the input sign agrees with facingRight as it stands. For
        // example, horizontal 1 with facingRight true calls ChangeDirection.
        if(horizontal > 0 && facingRight || horizontal < 0 && !facingRight)
        {
            ChangeDirection();
        }
    }

    public void ChangeDirection()
    {
        facingRight = !facingRight;
        

        // Mirrors the sprite by negating the x scale. It also forces the y scale to 5 and the z
        // scale to 1.
        transform.localScale = new Vector3(transform.localScale.x * -1, 5, 1);
    }
}
