/*
 * Answers axis, button and mouse queries from the virtual controls kept by the VirtualInput base,
 * so on-screen controls can stand in for hardware input.
 */
using UnityEngine;

public class MobileInput : VirtualInput {

	public override float GetAxis (string name, bool raw) {
		// An unregistered axis reads as 0, and the raw flag does not change the result.
		return virtualAxes.ContainsKey (name) ? virtualAxes[name].GetValue : 0;
	}

	public override bool GetButton (string name, CrossPlatformInput.ButtonAction action) {
		// An unregistered button throws instead of reading as released.
		var button = virtualButtons.ContainsKey (name);
		if (!button) {
			throw new System.Exception (" Button " + name + " does not exist");
		}
		switch (action) {
		case CrossPlatformInput.ButtonAction.GetButton:
			return virtualButtons[name].GetButton;;
		case CrossPlatformInput.ButtonAction.GetButtonDown:
			return virtualButtons[name].GetButtonDown;
		case CrossPlatformInput.ButtonAction.GetButtonUp:
			return virtualButtons[name].GetButtonUp;
		}
		throw new System.Exception ("Invalid button action.");
	}
	
	public override Vector3 MousePosition () {
		return virtualMousePosition;
	}
}
