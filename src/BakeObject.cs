/*
 * Marks an ingredient as baked and raises its completion event; AddIngredient adds a disabled
 * Ingredient, rewires the Pickable events to toggle it on pick and drop, and swaps in the cooked
 * texture.
 */
using UnityEngine;
using UnityEngine.Events;

// Script on ingredients
public class BakeObject : MonoBehaviour
{

    public int ovenInd = 0;
    public bool Baked = false;
    public float bakingTime;
    public Texture afterBakeTex;
    public UnityEvent OnBakingCompleted;

    // Use this for initialization
    void Start()
    {

    }

    public void BakingCompleted()
    {
        Baked = true;

        if (OnBakingCompleted != null)
            OnBakingCompleted.Invoke();
    }

    // to change ingredient(on pizza) material to cooked
    public void ChangeMaterial()
    {
        //get mesh renderer
        MeshRenderer meshRend;
        meshRend = GetComponentInChildren<MeshRenderer>();

        //material
        Material newMaterial = new Material(meshRend.material);

        // Works on a copy of the material of the first MeshRenderer found on this object or its
        // children, so only the main texture changes.
        newMaterial.SetTexture("_MainTex", afterBakeTex);

        //assign new material
        meshRend.material = newMaterial;
    }

    public void AddIngredient(string name)
    {
        Ingredient ing = this.gameObject.AddComponent<Ingredient>();
        Pickable pick = GetComponent<Pickable>();
        ing.enabled = false;
        ing.name = name;
        // Fresh events discard any earlier listeners, so afterwards picking disables and dropping
        // enables only this Ingredient.
        pick.OnPicked = new UnityEvent();
        pick.OnDropped = new UnityEvent();
        pick.OnPicked.AddListener(ing.DisableMe);
        pick.OnDropped.AddListener(ing.EnableMe);
        ChangeMaterial();
    }
}
