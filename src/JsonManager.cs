/*
 * Loads the "51/51" TextAsset from Resources at Start and parses it with JsonUtility into
 * ParentsDataArray. The top-level JSON array must be named parents, and its entries' keys must
 * match the Jsondata field names.
 */
using UnityEngine;

[System.Serializable]
public class Jsondata
{
    public int index;
    public int typ;
    public string narr;
    public string charName;
    public string text;
    public string special1;
    public string special2;
}
[System.Serializable]
public class ParentsDataArray
{
    public Jsondata[] parents;
}

public class JsonManager : MonoBehaviour
{
    public ParentsDataArray data = new ParentsDataArray();

    void Start()
    {
        LoadData();
    }

    void LoadData()
    {
        var ta = Resources.Load("51/51");
        data = JsonUtility.FromJson<ParentsDataArray>((ta as TextAsset).text);
    }
}
