/// <summary>
/// Extends SimpleInfo with two flags, isKey and recycle, which are set alongside the four base
/// fields in one constructor.
/// </summary>
[System.Serializable]
public class ItemInfo : SimpleInfo {
	
	public bool isKey;
	public bool recycle;
	
    public ItemInfo( string id ,string resource, string name, string desc, bool isKey, bool recycle) 
        : base ( id , resource,  name ,desc){
        this.isKey = isKey;
        this.recycle = recycle;
    }
}
