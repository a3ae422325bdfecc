/*
 * Counts ingredients dropped into the cauldron by name prefix, and raises win when all four counts
 * equal requiredAmount, or fail once any count exceeds it. Each accepted ingredient is destroyed,
 * plays the bubble sound and spawns one bubble at a random point above bubbleSpawn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CauldronManager : MonoBehaviour
{
    GameObject ingredient;
    public GameObject bubbleSpawn, bubble;
    public Vector3 randBubValue;

    //audio
    public AudioClip bubblesClip;
    public AudioSource bubblesSource;

    public int requiredAmount;
    public int frogValue, eyeValue, boneValue, leafValue; //value to detect what ingredient's are put inside
    public bool win, fail;

    // Start is called before the first frame update
    void Start()
    {
        fail = false;
        win = false;
        eyeValue = 0;
        boneValue = 0;
        leafValue = 0;
        frogValue = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame. With requiredAmount 2, counts of 2, 2, 2, 2 set win, while a third
        // eye sets fail. Once set, neither flag is cleared by this class after Start.
        if(eyeValue == requiredAmount && boneValue == requiredAmount && leafValue == requiredAmount && frogValue == requiredAmount)
        {
            win = true;
        }
        else if(eyeValue > requiredAmount || boneValue > requiredAmount || leafValue > requiredAmount || frogValue > requiredAmount){
            Debug.Log("OVER");
            fail = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Ingredient"))
        {
        // Ingredients still parented under the Player are being held and are ignored, so only free
        // items count.
        if (other.transform.parent == null || !other.transform.parent.CompareTag("Player"))
            {
                ingredient = other.gameObject;
                Debug.Log("Ingredient added to cauldron.");

                IngredentChecker(other.gameObject.name);

                Destroy(other.gameObject);

                //starts playing audio clip
                bubblesSource.Play();

                //Bubbles appearing at random positions
                BubbleRandom();
            }
        }
    }

    void BubbleRandom()
    {
        Vector3 randDir = Random.insideUnitSphere * 1.0F;
        // Folding y to non-negative keeps bubbles at or above the spawn point, within a one-unit
        // radius.
        randDir.y = Mathf.Abs(randDir.y);
        Instantiate(bubble, bubbleSpawn.transform.position + randDir, Quaternion.LookRotation(new Vector3(1f, 1f, 1f)));
    }


    //counts the amount per ingredient
    void IngredentChecker(string name)
    {
        // Prefixes are case-sensitive (note the lowercase "frog"). An ingredient whose name fits
        // none of them is still destroyed but counts toward nothing.
        if(name.StartsWith("Eye"))
        {
            eyeValue += 1;
        }
        else if(name.StartsWith("Leaf"))
        {
            leafValue += 1;
        }
        else if(name.StartsWith("Bone"))
        {
            boneValue += 1;
        }
        else if (name.StartsWith("frog"))
        {
            frogValue += 1;
        }
        
    }
}
