/*
 * At start, gives the first child skinned mesh a random look by setting the main and emission
 * textures of material matInd to two independently chosen entries of textures.
 */
using UnityEngine;
using UnityEngine.Events;

public class RandomClothes : MonoBehaviour
{
    // Start is called before the first frame update
    public int matInd = 0;
    public Texture[] textures;

    void Start()
    {
        GetComponentInChildren<SkinnedMeshRenderer>().materials[matInd].SetTexture("_MainTex", textures[Random.Range(0, textures.Length)]);
        GetComponentInChildren<SkinnedMeshRenderer>().materials[matInd].SetTexture("_EmissionMap", textures[Random.Range(0, textures.Length)]);
       
    }
}
