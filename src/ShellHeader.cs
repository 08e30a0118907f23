/*
 * Base header for shell screens that switches which tab looks selected; Init, OnEnter and OnExit
 * are empty hooks for subclasses to override, and Controller exposes the assigned controller.
 */
using UnityEngine;


public class ShellHeader : MonoBehaviour
{
	public ShellManager 		parent;
	public ControlStateController mainController;
	public GameObject[]			TabForegrounds;
	public GameObject[]			TabInactiveStates;
	
	
	// use this for initialization
	public virtual void Init()
	{		
		
	}
	
	public virtual void OnEnter()
	{
		
	}
	
	public virtual void OnExit()
	{
		
	}

	/// <summary>
	/// Resets every tab to its unselected look first, so passing an out-of-range index such as -1
	/// leaves no tab selected.
	/// </summary>
	public virtual void SetActiveTabIndex(int index)
	{
		foreach(GameObject fg in TabForegrounds) 
		{
			fg.SetActive(false);
		}
		
		foreach(GameObject ft in TabInactiveStates) 
		{
			ft.SetActive(true);
		}
		
		// Both arrays are checked because the selected index reads each one.
		if( index >= 0 && index < TabForegrounds.Length && index < TabInactiveStates.Length )
		{
			TabForegrounds[index].SetActive(true);
			TabInactiveStates[index].SetActive(false);
		}
		
	}
	
	public ControlStateController Controller
	{
		get { return mainController;	}
	}
}
