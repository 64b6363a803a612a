/*
 * Scales the font size of three GUI styles once, in proportion to the screen height.
 */
using UnityEngine;

public class TextFieldStyles : MonoBehaviour
{
	public GUIStyle lCD;
	public GUIStyle standard;
	public GUIStyle consoleText;
	void Start()
	{
		ScaleWithResolution(lCD);
		ScaleWithResolution(standard);
		ScaleWithResolution(consoleText);
	}
	void Update()
	{
		
	}
	
	private void ScaleWithResolution(GUIStyle style)
	{
		// At a height of 1080 the factor is about 1.84, so size 12 becomes 22.
		float scaler = Screen.height / 586.0f;
		style.fontSize = (int)(style.fontSize * scaler);
	}
	
}
