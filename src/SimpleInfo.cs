/*
 * Base record of id, resource, name and desc, marked serializable for Unity. ItemInfo and
 * MemberInfo extend it.
 */
using UnityEngine;


[System.Serializable]
public class SimpleInfo {
    public string id;
    public string resource;
	public string name;
	public string desc;
	
    public SimpleInfo ( string id , string resource, string name, string desc)
	{
        this.id = id;
        this.resource = resource;
		this.name = name;
		this.desc = desc;
	}
}
