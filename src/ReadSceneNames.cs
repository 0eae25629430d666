/*
 * Holds a static list of twelve scene names; the component adds no behaviour.
 */
using UnityEngine;

public class ReadSceneNames : MonoBehaviour {
    public static string[] scenes = { "StartMenu", "Photon", "Aventura" , "1-1", "1-2", "1-3", "1-4", "1-5", "1-6", "1-7", "1-8", "1-9" };

}
