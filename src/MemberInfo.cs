/// <summary>
/// Extends SimpleInfo with color, font and leader fields. The constructor takes font before name,
/// so its argument order differs from the base order of id, resource, name and desc.
/// </summary>
[System.Serializable]
public class MemberInfo : SimpleInfo {
    public string color;
    public bool leader;
    public string font;
	
	
    public MemberInfo(string id , string resource , string font ,string name , string color ,string desc, bool leader) 
        : base ( id , resource, name, desc ) 
	{
        this.color = color;
        this.leader = leader;
        this.font = font;
	}
}
