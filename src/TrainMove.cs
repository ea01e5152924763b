using UnityEngine;


public class TrainMove : MonoBehaviour
{
    Globals globalsScr;
    float velocity;
    // Start is called before the first frame update
    void Start()
    {
        globalsScr = GameObject.Find("Globals").GetComponent<Globals>();
        velocity = 0;  
    }

    // Update is called once per frame
    void Update()
    {
        if (globalsScr.Switches[8])
        {
            // Speed grows by 1 unit/s every second, so after 10 s the train moves at 10 units/s.
            // Past x 1500 it wraps to -300 and keeps that speed.
            velocity += 1 * Time.deltaTime;
            transform.Translate(new Vector3(velocity * Time.deltaTime, 0, 0));

            if (transform.position.x > 1500)
            {                
                transform.position = new Vector3(-300, transform.position.y, transform.position.z);
            }
        }
    }
}
