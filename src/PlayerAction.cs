using UnityEngine;

/// <summary>
/// Holds the ingredient currently in range and turns E presses into flags that PickUPScript
/// consumes.
/// </summary>
public class PlayerAction : MonoBehaviour
{
    public int numberOfPickups;
    public float maxDistanceFromItems;
    public GameObject ingredient;
    public SphereCollider SphereCollider;

    public bool pickup, pickUpDone, dropped, hasItem;

    void Start()
    {

    }

    void Update()
    {
        if (ingredient != null && Input.GetKeyDown(KeyCode.E) && !hasItem)
        {
            Debug.Log("picked up");
            pickup = true;

        }
        // hasItem only becomes true in PickUPScript, so the press that requests a pickup does not
        // also trigger a drop.
        if(hasItem && Input.GetKeyDown(KeyCode.E))
        {
            dropped = true;
            hasItem = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Check if the object is an ingredient and the player doesn't already have one in their hand
        if (!pickup && !hasItem && other.gameObject.CompareTag("Ingredient"))
        {
            // Bool is true and ingredient is the object the player has collided with
            ingredient = other.gameObject;
            Debug.Log("Found ingredient: " + ingredient.name);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // While an item is held or being picked up, leaving triggers keeps ingredient set so the
        // drop can still reach it.
        if (!pickup && !hasItem && other.gameObject == ingredient)
        {
            ingredient = null;
            Debug.Log("Left ingredient range.");
        }

    }
}
