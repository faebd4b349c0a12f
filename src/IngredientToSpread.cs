using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngredientToSpread : MonoBehaviour
{
    public GameObject obj;
    public float delay;
    public bool spreading = false;
    public bool spreadedOnce = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Spread(bool status)
    {
        spreading = status;
        // Only true starts the loop, in place of one still waiting. False just clears the flag
        // that the loop polls.
        if(spreading==true)
        {
            StopAllCoroutines();
            StartCoroutine(SpreadingProcess());
        }
    }

    IEnumerator SpreadingProcess()
    {
        // The flag is checked only after each wait. One drop happens at once, and a stop takes
        // effect at the next wake-up.
        while(spreading)
        {
            Drop();
            spreadedOnce = true;
            yield return new WaitForSeconds(delay);
            
        }
    }

    public void Drop()
    {
        GameObject ingredient = Instantiate(obj, transform.position, Quaternion.identity);
        // The Rigidbody is removed after 2s, so the drop falls, then stays where it landed.
        Destroy(ingredient.GetComponent<Rigidbody>(), 2);
    }
}
