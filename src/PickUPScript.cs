using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the ingredient PlayerAction has in range onto the player and back off, driven by
/// PlayerAction's flags.
/// </summary>
public class PickUPScript : MonoBehaviour
{
	public GameObject playerObject;
	public PlayerAction action;
	private GameObject ingredient;
	public float pickupSpeed = 2f;

	private Vector3 targetPosition;
	public bool pickingUp;

	private void Awake()
	{
        // Needs an object named "Player" carrying PlayerAction; Find returns null otherwise, and
        // the next line throws.
        playerObject = GameObject.Find("Player");
		action = playerObject.GetComponent<PlayerAction>();
	}

	void Start()
	{
		targetPosition = new Vector3(0, .5f, .7f); // Vector3 position where the ingredient will move to
	}

	void Update()
	{
        // Re-read each frame because PlayerAction changes it on trigger enter and exit.
        ingredient = action.ingredient;
		// pickingUp blocks a new pickup or a drop until the move in progress finishes.
		if (action.pickup && !pickingUp && ingredient != null)
		{
            // The flag is consumed here so one press starts one coroutine.
            action.pickup = false;
            action.hasItem = true;
            action.dropped = false;
            StartCoroutine(PickupGradually());           
        }
        if(action.dropped && !pickingUp && ingredient != null)
        {
            DropIngredient();
            action.pickup = false;
        }
	}

    IEnumerator PickupGradually()
    {
        pickingUp = true;

        Rigidbody itemRb = ingredient.GetComponent<Rigidbody>();
        if (itemRb != null)
        {
            // item has rigidbody so it is kinematic to disable gravity and unexpected rotation
            itemRb.isKinematic = true;
        }
        // item becomes child of player so it moves along with it when player looks in another direction
        ingredient.transform.SetParent(playerObject.transform);

        // Lerp closes a fraction of the gap each frame, e.g. pickupSpeed 2 at 60 fps covers about
        // 3% of what remains; with timeScale 0 the move stalls.
        while (Vector3.Distance(ingredient.transform.localPosition, targetPosition) > 0.01f)
        {
            // smooth lerp to move item slowly
            ingredient.transform.localPosition = Vector3.Lerp(ingredient.transform.localPosition, targetPosition, Time.deltaTime * pickupSpeed);
            yield return null; // waits until the next frame
        }

        // Snaps over the last gap below 0.01.
        ingredient.transform.localPosition = targetPosition;

        pickingUp = false;
    }

    void DropIngredient()
    {
        if (ingredient != null)
        {
            Rigidbody itemRb = ingredient.GetComponent<Rigidbody>();
            if (itemRb != null)
            {
                // stops item being kinematic so rb is functional again
                itemRb.isKinematic = false;
            }

            // sets it not as a child of the player so it is just existing in the world
            ingredient.transform.SetParent(null);

            ingredient = null;
        }
    }
}
