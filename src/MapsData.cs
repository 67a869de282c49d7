/*
 * Serializable shapes for the map catalog that ScrollList parses with JsonUtility: MapsData wraps
 * a list of OneMap entries holding each map's flags, store identifiers, counts and rating.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class OneMap
{
    public string NameOfMap;
    public bool ifUnblocked;
    public bool  ifCreated;
    public bool ifPaid;
    public bool ifBundle;
    public bool ifDownloaded;
    public string shopID;
    public string donateID;
    public int numberRayons;
    public int numberCities;
    public int  numberGeos;
    public int numberMuseums;
    public int numberParts;
    public float donated;
    public float donateRate;
    public AssetBundle MapBundle;
}
[System.Serializable]
public class MapsData
{
    public List<OneMap> mapspool;
}
