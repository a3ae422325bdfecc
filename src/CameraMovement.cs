/*
 * Turns mouse motion into look rotation: vertical movement pitches this camera, and horizontal
 * movement yaws the body about the world up axis.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float sensitivity;
    private float xRotation = 0f;
    public Transform body;
    public GameObject playerObject;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {

        float rotX = Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime;
        float rotY = Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;

        //rotateing camera
        xRotation -= rotY;
        // Accumulated pitch stays within -50 to 50 degrees so the view never flips.
        xRotation = Mathf.Clamp(xRotation, -50f, 50f);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        //rotater body
        body.Rotate(Vector3.up * rotX);
    }

}
