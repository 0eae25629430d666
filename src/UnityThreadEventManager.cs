using UnityEngine;
using System.Collections.Generic;


public class UnityThreadEventManager : MonoBehaviour {
	
	private List<IUpdatable> updatables = new List<IUpdatable>();
	
	private void	Awake()	{
		
		// Chequear que se asigne solo la primera vez 
		if (GameStatus.deviceUniqueIdentifier.Equals(string.Empty))
		{
			GameStatus.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Adding or removing an updatable from inside u.update() throws, because the list is being
		// enumerated here.
		foreach (IUpdatable u in updatables) {
		 	u.update();
		}
		
		// Sync flags set by request threads are written to PlayerPrefs here, on the main thread.
		RankingFacade.update();
	}
	
	public void AddUpdatable(IUpdatable updatable) {
		updatables.Add(updatable);
	}
	
	public void RemoveUpdatable(IUpdatable updatable) {
		updatables.Remove(updatable);
	}
		
}
