/*
 * Oscillates an object along z around its start position with amplitude 1. The random offset of
 * -4..4 from Start only sets the phase of that sine.
 */
using UnityEngine;

public class HorizontalStair : MonoBehaviour
{
    public float speed = 10f;
    Vector3 newPos;
    Vector3 startPos;
    float diffZ;

    
    void Start()
    {
        startPos = transform.position;

        transform.position += new Vector3(0f,0f,Random.Range(-4f,4f));
        diffZ = transform.position.z - startPos.z;
    }

    // Update is called once per frame
    void Update()
    {
        newPos = transform.position;

        float src_range_max = 4 - (-4);
        float des_range_max = Mathf.PI * 2;
        // Maps an offset of -4..4 onto a phase of 0..2π, so an offset of 0 gives π.
        float phase = (diffZ - (-4)) * des_range_max / src_range_max;

        newPos.z = startPos.z + Mathf.Sin(phase + Time.time);
        transform.position = newPos;
    }
}
