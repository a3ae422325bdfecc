/*
 * Floats a bubble upward while spinning it through its Rigidbody, and destroys it once its
 * accumulated lifetime exceeds MaxTimer.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour
{
    public Rigidbody rb;
    public GameObject Bubble;
    public float popTimer;
    public float MaxTimer;
    Vector3 rotateFactor;

    // Start is called before the first frame update
    void Start()
    {
        rotateFactor = new Vector3(1f, 1f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        popTimer += Time.deltaTime;
        if (popTimer > MaxTimer)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the bubble rises two units
        // per second of game time.
        rb.MovePosition(rb.position + new Vector3(0f, 2f, 0f) * Time.deltaTime);
        Quaternion additionalRotation = Quaternion.Euler(2f, 2f * Time.fixedDeltaTime, 2f);
        rb.MoveRotation(rb.rotation * additionalRotation);
    }
}
