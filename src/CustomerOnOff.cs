/*
 * Activates a random set of customer groups at start. OrderFood later opens the order place of one
 * randomly chosen spawned group and registers it with the level indicator and Manager.
 */
using UnityEngine;

[System.Serializable]
public class Group
{
    public GameObject[] Customers;
    public GameObject orderPlace;
    public bool spawned;
    public void Spawn()
    {
        for (int i = 0; i < Customers.Length; i++)
        {
            Customers[i].SetActive(true);
        }
        spawned = true;
    }
}
public class CustomerOnOff : MonoBehaviour
{

    public Group[] groups;
    public int NumOfGroupsToOn;
    // Use this for initialization
    void Start()
    {
        // i advances only when the drawn group is not yet spawned, so exactly NumOfGroupsToOn
        // distinct groups are spawned.
        for (int i = 0; i < NumOfGroupsToOn;)
        {
            int rand = Random.Range(0, groups.Length);
            if (!groups[rand].spawned)
            {
                groups[rand].Spawn();
                i++;
            }
        }
    }
    public void OrderFood()
    {
        bool Ordered = false;
        do
        {
            // Draws again until it lands on a spawned group; the indicator is given the order
            // place's first child.
            int rand = Random.Range(0, groups.Length);
            if (groups[rand].spawned)
            {
                groups[rand].orderPlace.SetActive(true);
                LevelIndicatorManager.lvlIndMgr.AddToList(groups[rand].orderPlace.transform.GetChild(0));
                Manager.manager.OrderPlace = groups[rand].orderPlace;
                Ordered = true;
            }
        } while (!Ordered);
    }
}
