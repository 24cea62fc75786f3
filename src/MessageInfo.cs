/*
 * Bundles an id, two message strings and a string-to-string dictionary. The dictionary is kept by
 * reference, so later changes to it by the caller show through.
 */
using System.Collections.Generic;

public class MessageInfo {
	public string id, message , messageUse;
	public Dictionary <string , string> asobi;
	
	
	public MessageInfo( string id , string message , string messageUse , Dictionary <string , string> asobi)
	{
		this.id = id;
		this.message = message;
		this.asobi = asobi;
		this.messageUse = messageUse;
	}
}
