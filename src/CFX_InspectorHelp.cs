using UnityEngine;

/// <summary>
/// Holds help text for inspector display; it has no runtime behaviour here.
/// </summary>
public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked;							//Lock the helper in the inspector
	
	public string Title;						//Title of the help section
	public string HelpText;						//Help text
	
	public int MsgType = 0;						//Color in the texture CFX_HelpWindow ({ Standart = 0, Info = 1, Warning = 2, Error = 3 })
	
	/// <summary>
	/// Adds an inspector context-menu entry that clears Locked.
	/// </summary>
	[ContextMenu("Unlock editing")]
	void Unlock()
    {
		Locked = false;
	}
}
