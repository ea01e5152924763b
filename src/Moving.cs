/*
 * Moves its object between its starting height and that plus height at speed units a second,
 * turning only after passing a bound, so it overshoots by up to one step; mov holds the last step.
 */
using UnityEngine;

public class Moving : MonoBehaviour
{
    public float speed;
    public float height;
    public float mov;
    float bottom;

    void Start()
    {
        bottom = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y > bottom + height)
        {
            speed = -Mathf.Abs(speed);
        }
        else if (transform.position.y < bottom)
        {
            speed = Mathf.Abs(speed);
        }
        mov = speed * Time.deltaTime;
        transform.Translate(new Vector3(0, mov));
    }
}
