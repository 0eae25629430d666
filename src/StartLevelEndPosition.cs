/*
 * Gives a level end X measured from this object.
 */
using UnityEngine;

public class StartLevelEndPosition : LevelEndPosition {
	
	void Start () {
		//Nothing
	}

    /// <summary>
    /// Uses new, so a caller typed as LevelEndPosition gets the base X instead.
    /// </summary>
    public new float X
    {
        get
        {
			return transform.position.x + 7.85f;
        }
    }
}
