using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script controles if the game is paused or not. SO ALL THE OBJECTS MUST BE REGISTERED TO IT
/// SO IT CAN CHANGE THEIR STATUS.
/// </summary>
public class InGameStatus : MonoBehaviour
{
	/// <summary>
	/// determines if the game is paused.
	/// </summary>
	public GUITexture playTexture;
		
	/// <summary>
	/// determines if the game is paused.
	/// </summary>
	private bool isGamePaused = false;
	
	/// <summary>
	/// determines the game objects to which this script does something.
	/// </summary>
	public List<GameObject> objetos = new List<GameObject> ();
	
	/// <summary>
	/// Determines the pausable behaviours.
	/// </summary>
	private List<Pausable> listeners = new List<Pausable> ();

	/// <summary>
	/// Creates a list of objects which should have there state changed with this game.
	/// 
	/// SO ALL THE GAME OBJECTS THAT CAN BE PAUSED SHOULD BE REGISTERED HERE!!! SO THIS STATE CHANGING OBJECT 
	/// CAN DO WHT IT'S RESPONSIBLE FOR.
	/// </summary>
	void Start()
	{
		// Listeners are gathered only once, at Start. Objects or components added later are never
		// paused. Every Pausable component on an object is called, not just the first.
		foreach (GameObject go in objetos)
		{
			MonoBehaviour[] monos = go.GetComponents<MonoBehaviour> ();
			
			foreach (MonoBehaviour mono in monos)
			{
				if (mono is Pausable)
				{
					this.listeners.Add ((Pausable)mono);
				}
			}
		}
	}
	
	/// <summary>
	/// If the escape key is pressed we have to pause the game. The pause and resume methdos of this class are responsible for
	/// calling the same methods in the Pausable interface.
	/// </summary>
	void LateUpdate ()
	{
		// LateUpdate runs after every Update, so InGameGUIManager's Escape check sees showPause
		// before it changes this frame.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isGamePaused)
			{
				resume ();
			}
			else
			{
				pause ();
			}
		}
	}
	
	/// <summary>
	/// Resumes the game and calls the resume method in all objects which implement Pausable.
	/// </summary>
	public void resume ()
	{
		// Each call notifies every listener again, even if the game is already in that state.
		isGamePaused = false;
		
		foreach (Pausable p in listeners)
		{
			p.resume ();
		}
	}
	
	/// <summary>
	/// Pause the game and calls the pause method in all the object which implement Pausable.
	/// </summary>
	public void pause ()
	{
		// The flag is set before the listeners run. Any listener that reads the state sees it as
		// paused.
		isGamePaused = true;
		
		foreach (Pausable p in listeners)
		{
			p.pause ();
		}
	}
}
