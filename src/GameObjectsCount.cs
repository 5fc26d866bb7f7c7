/*
 * Shows the number of scene GameObjects in the attached GUIText, recounted every frame.
 */
using System;

using UnityEngine;

public class GameObjectsCount : MonoBehaviour
{
	GUIText text;
    
	void Start()
    {
		text = (GUIText)gameObject.GetComponent(typeof(GUIText));
    }
    
	void Update()
    {
		UnityEngine.Object[] objects = FindSceneObjectsOfType(typeof(GameObject));
		text.text = objects.Length.ToString();
    }
}
