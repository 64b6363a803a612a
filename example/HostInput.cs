// The host's input: what a player does with mouse and keys, given frame by frame to the engine
// stand-in. The example and the tests share it.
using UnityEngine;

public static class HostInput
{
	public const float FrameTime = 0.02f;

	public static void Frames(int count) { Host.Steps(count, FrameTime); }

	// Down in one frame, up in the next.
	public static void Click(Vector3 screenPoint)
	{
		Host.mousePosition = screenPoint;
		Host.mouseButtons.Add(0);
		Frames(1);
		Host.mouseButtons.Remove(0);
		Frames(1);
	}

	public static void ClickAt(Vector3 world) { Click(Host.ScreenPointOf(world)); }

	// The centre of a button, from the layout the bar was given (design size = screen size).
	public static Vector3 ButtonPoint(Buttonizer bar, int index)
	{
		Buttonizer.PublicButton b = bar.createButtons[index];
		return new Vector3(b.x + b.texture.width / 2, Screen.height - (b.y + b.texture.height / 2), 0);
	}

	public static void ClickButton(Buttonizer bar, int index) { Click(ButtonPoint(bar, index)); }

	public static void HoldButton(Buttonizer bar, int index, int frames)
	{
		Host.mousePosition = ButtonPoint(bar, index);
		Host.mouseButtons.Add(0);
		Frames(frames);
		Host.mouseButtons.Remove(0);
		Frames(1);
	}

	public static void Hold(KeyCode key, int frames)
	{
		Host.keys.Add(key);
		Frames(frames);
		Host.keys.Remove(key);
	}

	public static void Press(KeyCode key)
	{
		Hold(key, 1);
		Frames(1);
	}
}
