// Stand-in for Unity's standard and sample assets (not rebuilt): the AutoCam camera rig, and the
// cross-platform virtual input that touch controls feed.
using System.Collections.Generic;
using UnityEngine;

public class AutoCam : MonoBehaviour
{
	Transform target;

	public void SetTarget(Transform newTransform) { target = newTransform; }

	// The rig stands where its target stands and turns as it turns.
	void LateUpdate()
	{
		if (target == null)
			return;
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}

public static class CrossPlatformInput
{
	public enum ButtonAction { GetButtonDown, GetButtonUp, GetButton }

	public class VirtualAxis
	{
		public string name { get; private set; }
		public float GetValue { get; private set; }

		public VirtualAxis(string name) { this.name = name; }

		public void Update(float value) { GetValue = value; }
	}

	public class VirtualButton
	{
		int pressedFrame = -1, releasedFrame = -1;

		public string name { get; private set; }
		public bool GetButton { get; private set; }
		public bool GetButtonDown { get { return pressedFrame == Time.frameCount; } }
		public bool GetButtonUp { get { return releasedFrame == Time.frameCount; } }

		public VirtualButton(string name) { this.name = name; }

		public void Pressed()
		{
			GetButton = true;
			pressedFrame = Time.frameCount;
		}

		public void Released()
		{
			GetButton = false;
			releasedFrame = Time.frameCount;
		}
	}
}

public abstract class VirtualInput
{
	protected Dictionary<string, CrossPlatformInput.VirtualAxis> virtualAxes = new Dictionary<string, CrossPlatformInput.VirtualAxis>();
	protected Dictionary<string, CrossPlatformInput.VirtualButton> virtualButtons = new Dictionary<string, CrossPlatformInput.VirtualButton>();
	protected Vector3 virtualMousePosition;

	// How touch controls add their axes and buttons, and move the virtual mouse.
	public void RegisterVirtualAxis(CrossPlatformInput.VirtualAxis axis) { virtualAxes.Add(axis.name, axis); }

	public void RegisterVirtualButton(CrossPlatformInput.VirtualButton button) { virtualButtons.Add(button.name, button); }

	public void SetVirtualMousePosition(Vector3 position) { virtualMousePosition = position; }

	public abstract float GetAxis(string name, bool raw);

	public abstract bool GetButton(string name, CrossPlatformInput.ButtonAction action);

	public abstract Vector3 MousePosition();
}
