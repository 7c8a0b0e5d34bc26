/*
 * Holds a header and body text set in the inspector and copies them into the public properties in
 * Start; before Start runs, the properties are null.
 */
using UnityEngine;

public class HelpText : MonoBehaviour {

    public string _msgHeader, _msgBody;
	void Start () {
        this.msgHeader = _msgHeader;
        this.msgBody = _msgBody;
	}

    public string msgHeader { get; set; }
    public string msgBody { get; set; }
	
}
