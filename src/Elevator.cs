using UnityEngine;

public class Elevator : MonoBehaviour
{
    public float speed = 10f;
    public float endHeight;
    Vector3 newPos;


    
    // Start is called before the first frame update
    void Start()
    {
        
    }


    void FixedUpdate()
    {
        newPos = transform.position;
        // Vertical speed is speed*cos(time) units per second. The clamp holds y between endHeight
        // and endHeight+10.
        newPos.y += speed*Mathf.Cos(Time.time) * Time.deltaTime;
        newPos.y = Mathf.Clamp(newPos.y, endHeight, endHeight+10f);
        transform.position = newPos;
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
