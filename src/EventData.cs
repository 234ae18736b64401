/*
 * Unity-serializable asset holding a list of named sheets, each a list of Param rows with eight
 * string fields. The nested classes carry the Serializable attribute, so the lists are stored
 * inside the asset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story sheets, one per stage from stage 2, loaded from Resources/EventData.
/// </summary>
public class EventData : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.SerializableAttribute]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    [System.SerializableAttribute]
    public class Param
    {
        public string CharName;
        public string CharObj;
        public string CharFace;
        public string Event;
        public string Move;
        public string Vector;
        public string Transform;
        public string Msg;
    }
}
