using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sauce : MonoBehaviour
{
    public string Name; //name of the sauce
    public bool Pouring;    //flag to determine either the sauce is pouring or not
    public float Quantity;  //amount of the sauce
    public float EjectionSpeed; //the speed of the sauce when pouring
    [Range(0f,1f)]
    public float viscosity; //how much more viscous sauce is 
    public GameObject StreamParticles;    //particle effect to visual the pouring sauce
    public Transform SauceObject;   //the sauce object in bottle that increases with pouring
    public Color SauceColor;    //color of the sauce
    private bool leveling = false;
    void Start(){
    }

    //flag raiser when pouring the sauce
    public void PourSauce(bool status){
        Pouring = status;
        if(Pouring){
            StreamParticles.SetActive(true);
            StartCoroutine(PourSauceProcessing());
        } else {
            StreamParticles.SetActive(false);
        }
    }

    //coroutines that continously increases the sauce object until either the bottle is empty or the pouring has stopped
    IEnumerator PourSauceProcessing(){
        while(Pouring){
            SauceObject.localScale = new Vector3(SauceObject.localScale.x,SauceObject.localScale.y,SauceObject.localScale.z + EjectionSpeed * Time.deltaTime);
            Quantity -= EjectionSpeed * Time.deltaTime;
            // The warning shows once because PourSauce(false) clears Pouring and ends the loop.
            if(Quantity < 0.01f){
                if(Pouring) {
                    WarningText.warning.ShowWarning("Bottle Is Empty", 3f);
                }
                PourSauce(false);
            }

            // Once z leads the x/y average by more than 0.1, a single leveling pass starts; the
            // flag prevents overlapping passes.
            if(SauceObject.localScale.z - (SauceObject.localScale.x + SauceObject.localScale.y)/2.0f  >0.1f && !leveling) {
                StartCoroutine(LevelTheSurface());
            }
            yield return null;
        }
        yield return null;
    }



    /// <summary>
    /// Moves the z excess into x and y at a rate scaled by viscosity. Example: excess 0.2,
    /// viscosity 0.5, dt 0.02 shifts 0.002 per frame. With viscosity 0 this never ends.
    /// </summary>
    IEnumerator LevelTheSurface() {
        leveling = true;
        float moveRemaining = SauceObject.localScale.z - (SauceObject.localScale.x + SauceObject.localScale.y)/2.0f;

        while(moveRemaining > 0.01f) {
            SauceObject.localScale = new Vector3(SauceObject.localScale.x + moveRemaining*viscosity*Time.deltaTime, 
                                                 SauceObject.localScale.y + moveRemaining*viscosity*Time.deltaTime, 
                                                 SauceObject.localScale.z - moveRemaining*viscosity*Time.deltaTime);
            moveRemaining = SauceObject.localScale.z - (SauceObject.localScale.x + SauceObject.localScale.y)/2.0f;

            yield return null;
        }
        leveling = false;
    }

}
