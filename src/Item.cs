using UnityEngine;

public class Item : ScriptableObject
{
    public new string name;
    public string ID;
    public Sprite icon;
    
    // for selecting items that just have function
    public bool selectFunction = false;
    public string functionID;
}
