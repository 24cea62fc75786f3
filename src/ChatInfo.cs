/// <summary>
/// Pairs an id with a string array, storing both exactly as given.
/// </summary>
public class ChatInfo {
    public string id;
	public string[] com;
	
	
    public ChatInfo ( string id , string[] com )
	{
        this.id = id;
		this.com = com;
	}
}
