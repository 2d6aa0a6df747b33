/*
 * Base for UI widgets: a root object to show or hide, plus a destroyed flag that subclasses can
 * set.
 */
using UnityEngine;

public class WidgetBase : MonoBehaviour 
{
	public GameObject goWidgetRoot;
	
	public bool IsDestoryed{ get; set; }
}
