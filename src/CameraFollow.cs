using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public GameObject playerObject;
	public Camera camera;

	/// <summary>
	/// targetOffset moves the aim point off the player's pivot, e.g. (0, 1, 0) aims one unit above
	/// it.
	/// </summary>
	public Vector3 targetOffset;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// With no player assigned, the camera keeps its last rotation.
		if (playerObject != null)
		{
			// find the direction by subtracting the source position from the target's
			Vector3 direction =playerObject.transform.position + targetOffset - transform.position;

			// rotate the camera's transform to look in that direction
			transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
		}
	}
}
