/*
 * Component exposing two flags hidden from the Inspector and a Text field; Start is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FacebookManager : MonoBehaviour
{
	[HideInInspector]public bool Status = false;

	[HideInInspector]public bool LogState = false;

	public Text t;

	void Start()
	{	
	}
}
