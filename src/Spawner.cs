using UnityEngine;

/// <summary>
/// Creates units where it stands for the point (zaobin) that owns it.
/// </summary>
public class Spawner : MonoBehaviour
{
    // zaobin asks for UnitTypeIndex + 4 (4 or 5), so this needs six entries.
    public GameObject[] Prefabs = new GameObject[0];

    /// <summary>
    /// Creates Prefabs[index] here, active, named after the prefab and its point, for example
    /// "Tank_judian2" for point judian2.
    /// </summary>
    public void Spawn(int guishu, int index)
    {
        GameObject unit = Instantiate(Prefabs[index], transform.position, transform.rotation);
        unit.name = Prefabs[index].name + "_judian" + guishu;
        unit.SetActive(true);
    }
}
