using UnityEngine;

public class PlayerButton : MonoBehaviour {

	public GameObject PressedHighLight; //Have on Ojb iself, not prefab

	void Start () 
	{
	}

	/// <summary>
	/// Left empty; pressing has no effect from this script.
	/// </summary>
	public void PressedFXOn(){
		//Active changing gameObject Sets it inactive when game begins! Replaced with Anim over object with green glow

	}

	public void PressedFXOff(){
		
	}
}
