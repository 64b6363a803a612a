/*
 * Static helpers for the robot game. They cover name tests and upward transform walks over robot
 * part hierarchies, wrap-around index counters, and shader and color changes applied to a part and
 * its recorded children. They also pick text styles, roll chances and random clips, and give
 * shortcuts to scene objects found by name (Console, Ingame Linker, Textfield Styles). The static
 * methods keep no state of their own. The name lookups need those objects to exist in the scene.
 */
using UnityEngine;
using System.Collections;

public class Collection : MonoBehaviour {


	void Start () {
	
	}
	

	void Update () {
	
	}
	
	/// <summary>
	/// Walks up to the nearest ancestor named with Body, or stops at the node whose parent's name
	/// contains End, or at the root. The first step up skips the End check, so a root without Body
	/// gives null.
	/// </summary>
	public static Transform NextHigherStartpart(Transform t)
	{
	  if(!IsRobotBody(t.name)){
		 t = t.parent;
	  }
      bool breakWhile = false;
      if (t == null) {
         breakWhile = true;
      }
      // A start node already named with Body is returned as is; otherwise the loop climbs one
      // parent per pass.
      if(t != null && !IsRobotBody(t.name)){
        while (!breakWhile) {
	      if(IsRobotBody(t.name))
	       breakWhile = true;
	      else if(t.parent == null || IsEndPart(t.parent.name) && (breakWhile == false))
	       breakWhile = true;
	      else
	       t = t.parent;
        }
      }
      return t;
	}
	
	public static bool IsRobotBody(string s)
	{
	   // Matches Body anywhere in the name and is case-sensitive, so a name such as UpperBodyArm
	   // also counts.
	   return (s.LastIndexOf("Body") >= 0);
	}
	
	public static bool HasChildParts(GameObject obj)
	{
		// Returns true if any endObjects entry has at least one child transform; an object without
		// RobotPart logs and returns false.
		RobotPart robotPart = obj.GetComponent<RobotPart>();
        bool hasChildParts = false;
        if(robotPart == null){
        Debug.Log(obj.name + " lacks a RobotPart script!");
        return false;
        }
        foreach(GameObject continueNode in robotPart.endObjects){
           int endChildren = continueNode.transform.GetChildCount();
           if(endChildren > 0){
               hasChildParts = true;
           }
        }
        return hasChildParts;
	}
	
	public static float ParseFloat(string s)
	{
		float floatVal;
		// On a parse failure TryParse leaves floatVal at 0, so bad text and the text 0 give the
		// same result.
		float.TryParse(s, out floatVal);
		return floatVal;
	}
	
	/// <summary>
	/// Wrap-around index over elementAmount slots: with 3 elements maxNumber is 2, Inc from 2 gives
	/// 0 and Dec from 0 gives 2.
	/// </summary>
	public class NumberSpace
	{
		public NumberSpace(int elementAmount)
		{
			this.maxNumber = elementAmount - 1;
			this.index = 0;
		}
		
		public int index;
		private int maxNumber;
		
		public void Inc()
		{
			index ++;
			if (index > maxNumber)
				index = 0;
		}
		
		public void Dec()
		{
			index --;
			if (index < 0)
				index = this.maxNumber;
		}

	}
	
	/// <summary>
	/// Same wrap as NumberSpace.Inc, with max as the element count: i=2, max=3 gives 3, which
	/// exceeds 2, so the result is 0.
	/// </summary>
	public static int IncNumberSpace(int i, int max)
	{
		i ++;
		if (i > max - 1)
			i = 0;
		return i;
	}
	
	public static int DecNumberSpace(int i, int max)
	{
		i --;
		if (i < 0)
			i = max - 1;
		// With max 0 the wrap gives -1, which this clamps back to 0.
		if (i < 0)
			i = 0;
		return i;
	}
	
	public static GameObject FindMainParent(GameObject obj)
	{
		GameObject parent = obj;
		
		while (parent.transform.parent != null)
		{
			parent = parent.transform.parent.gameObject;
		}	

		return parent;
	}
	
	public static bool IsEndPart( string s)
	{
		return (s.LastIndexOf("End") >= 0);
	}
	
	public static bool IsHeadPart(string s)
	{
		return (s.LastIndexOf("Head") >= 0);
	}

	public static GameObject SetRobotPartShaders(GameObject parent, Shader shader)
	{
		RobotPart pScript = parent.GetComponent<RobotPart>();
		
		SetShader(parent, shader);
		
		// allChildren comes from the RobotPart script, so parent must carry one; objects without a
		// renderer are skipped.
		foreach (Transform child in pScript.allChildren)
			SetShader(child.gameObject, shader);
		
		return parent;
	}
	
	public static GameObject SetRobotPartColors(GameObject parent, Color color)
	{
		RobotPart pScript = parent.GetComponent<RobotPart>();
		
		SetColor(parent, color);
		
		foreach(Transform child in pScript.allChildren)
			SetColor(child.gameObject, color);
		
		return parent;
	}
	
	private static void SetShader(GameObject obj, Shader shader)
	{
		if(obj.renderer != null)
				obj.renderer.material.shader = shader;
	}
	
	private static void SetColor(GameObject obj, Color color)
	{
		if (obj.renderer != null)
				obj.renderer.material.color = color;
	}
	
	////////////////////////////////////////////// TextField Styles

	// 0: standard
	// 1: LCD
	// 2: Konsole lol
	public static GUIStyle GetStyle(int n)
	{ // GetStyle
		// Finds Textfield Styles on every call; 1 picks lCD, 2 consoleText, and any other number,
		// 0 included, gives standard.
		TextFieldStyles styles = GameObject.Find("Textfield Styles").GetComponent<TextFieldStyles>();
		
		GUIStyle ret = styles.standard;
		
		switch (n)
		{ // switch
		case 1:
			ret = styles.lCD;
			break;
		case 2:
			ret = styles.consoleText;
			break;
		} // /switch
		
		return ret;
	} // /GUIStyle GetStyle
	///////////////////////////////////////////////////
	public static bool Chance(int chanceInPercent)
	{
		bool ret = false;
		
		// With int arguments Range yields 0 to 99, so Chance(30) is true for 30 of 100 values,
		// Chance(0) never and Chance(100) always.
		float rand = UnityEngine.Random.Range(0, 100);
		
		if (rand < chanceInPercent)
			ret = true;
		
		return ret;
	}
		public static void SeparateFromRobot (RobotPart part)
	{

		GameObject partGO = part.gameObject;
		
		// Unparenting and adding a Rigidbody lets the part fall under physics alone; WheelUnparent
		// uses DontRequireReceiver so objects without that handler raise no error.
		partGO.transform.parent = null;
		partGO.AddComponent<Rigidbody>();
			part.recieveInput = false;

			partGO.SendMessage("WheelUnparent", SendMessageOptions.DontRequireReceiver);
		 foreach (RobotPart rp in part.childPartScripts)
		{
			rp.recieveInput = false;
			rp.gameObject.SendMessage("WheelUnparent", SendMessageOptions.DontRequireReceiver);
		}
	} // /void SeparateFromRobot
	
	public static void DamageCollider(Collider c, float dmg)
	{
		if (c != null)
		{
			Transform trans = c.transform;
			MonoBehaviour script = null;
		
			bool isDone = false;
			// Sends Damage to the first RobotPart or RobotBody found from the collider toward the
			// root, RobotPart winning on a shared object; logs if the root is reached with none.
			while (isDone == false)
			{
				script = FindDamageScript(trans);
				if (script != null)
				{
					script.SendMessage("Damage", dmg);
					isDone = true;
				}
				
				if (trans.parent != null)
				{
					trans = trans.parent;
				} else {
					if (!isDone)
						Debug.Log ("Can not damage " + trans + " or its children");
					isDone = true;
				}
			}
		}
	} // /void Damage

	private static MonoBehaviour FindDamageScript(Transform t)
	{
		if (t.GetComponent<RobotPart>()){
			return t.GetComponent<RobotPart>();
		} else if (t.GetComponent<RobotBody>()) {
			return t.GetComponent<RobotBody>();
		} else {
			return null;
		}
	}
	
	public static MonoBehaviour GetDamageScript(Collider c)
	{
		// Same upward search, but returns the script instead of sending Damage, or null.
		MonoBehaviour ret = null;
		
		if (c != null)
		{
			Transform trans = c.transform;
			MonoBehaviour script = null;
		
			bool isDone = false;
			while (isDone == false)
			{
				script = FindDamageScript(trans);
				if (script != null)
				{
					ret = script;
					isDone = true;
				}
				
				if (trans.parent != null)
				{
					trans = trans.parent;
				} else {
					if (!isDone)
						Debug.Log ("Can not damage " + trans + " or its children");
					isDone = true;
				}
			}
		}
		
		return ret;
	} // /MonoBehaviour GetDamageScript
	
	[System.Serializable]
	public class AudioClipBatch
	{
		public AudioClip[] sounds;
		
		public AudioClip RandomClip()
		{
			// Int Range excludes the upper bound, so any index 0 to Length-1 can come up; sounds
			// needs at least one clip.
			int roll = UnityEngine.Random.Range(0, sounds.Length);
			
			return sounds[roll];
		}
	}
	
	// Send a message to the Console!
	public static void ConsoleEvent(string ev)
	{
		// Console names its own object Console on Awake, which this lookup relies on.
		GameObject.Find("Console").GetComponent<Console>().SayEvent(ev);
	}
	
	public static IngameLinker IngameLinker()
	{
		return GameObject.Find("Ingame Linker").GetComponent<IngameLinker>();
	}
	
	/// <summary>
	/// Waits and loads only when run through StartCoroutine, by default after 0.5 seconds.
	/// </summary>
	public static IEnumerator LoadLevelIn(string level, float delay = 0.5f)
	{
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(level);
	}
}
