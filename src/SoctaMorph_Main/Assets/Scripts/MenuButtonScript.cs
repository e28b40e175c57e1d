/*
 * Drives a vertical text menu from joystick, key or arrow input and highlights the chosen entry in
 * red. On a fire press it runs the ButtonAction on that entry's object. Two lock flags turn held
 * input into a single step or a single activation per press.
 */
using UnityEngine;
using System.Linq;
using System;

public class MenuButtonScript : MonoBehaviour {
	public TextMesh[] Buttons;
	private int selectedButton = 0;
	private bool buttonLock = false;
	private bool fireLock = false;
	void Start () {
		bool first = true;
		Buttons.ToList().ForEach( (button) => {
			if (!first)
			{
				button.color = Color.grey;
			}
			first = false;
		});
	}
	
	// Update is called once per frame
	void Update () {
		float jAxis = Input.GetAxis("Player1_Vert");
		float kAxis = Input.GetAxisRaw("Player1_Keys");
		float gpAxis = Input.GetAxisRaw("Menu_ArrowKeys");
		
		float[] axes = new float[] {jAxis, kAxis, gpAxis};
		float maxValue = axes.Max(x => Math.Abs(x));
		// This keeps the sign of whichever axis has the largest magnitude, taking the first one on
		// a tie.
		float axis = axes.First(x => Math.Abs(x) == maxValue);
		// Values below 0.8 in magnitude count as no input, which also releases buttonLock.
		if (Math.Abs(axis) < 0.8f)
		{
			axis = 0;
		}
		
		if (axis != 0 && !buttonLock) 
		{
			// A negative axis (down) moves to the next index. The bounds checks below stop the
			// index at the first and last entries without wrapping.
			selectedButton += (axis < 0) ? 1 : -1;
			if (selectedButton < 0) 
			{
				selectedButton = 0;
			} 
			else if (selectedButton == Buttons.Length)
			{
				selectedButton--;
			}
			
			for (int i = 0; i < Buttons.Length; i++)
			{
				if (i != selectedButton)
				{
					Buttons[i].color = Color.grey;
				}
				else
				{
					Buttons[i].color = Color.red;
				}
			}
			
			// No further step happens until the axis returns to zero.
			buttonLock = true;
		} 
		else if (axis == 0)
		{
			buttonLock = false;
		}
		
		bool fire = Input.GetButtonDown("Player1_KeyFire") || Input.GetButtonDown("Menu_EnterKey");
		if (fire && !fireLock) 
		{
			fireLock = true;
			Buttons[selectedButton].gameObject.GetComponent<ButtonAction>().PerformAction();
		} 
		else if (!fire)
		{
			fireLock = false;
		}
	}
}
