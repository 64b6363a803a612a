using UnityEngine;
using System.Collections.Generic;

public class Console : MonoBehaviour
{
	// Current state
	public bool up;
	
	// Text offset from left upper screen corner
	public int xOffset;
	public int yOffset;
		
	// Display rectangle
	private Rect textRect;
	
	// Controlling buttons
	public Buttonizer buttonizerUp;
	public Buttonizer buttonizerDown;
	
	public string displayString;
	
	// Text design
	private GUIStyle myStyle;
	
	// GUI Depth for the text element
	public int textGUIDepth;
	
	[System.Serializable]
	public class EventMessages
	{
		public string eventName;
		public string[] messages;
		private int messageIndex;
		
		// Return a uniformly distributed string
		public string randomMessage()
		{
			// Index messages against favoring of lower values
			this.IncIndexRandom();
			// and pick from messages
			return this.messages[this.messageIndex];
		}
		
		/// <summary>
		/// Steps 1 or 2 places, so with 3 or more messages the same line never comes twice in a
		/// row. With 2 messages, a step of 2 repeats the line.
		/// </summary>
		private void IncIndexRandom()
		{ // IncIndexRandom
			// Amount of random increments to skew output
			int amount = Random.Range(1, 3);
			
			for (int i = 0; i < amount; i++)
			{
				this.IncIndex();
			}
		} // /void IncIndexRandom
		
		private void IncIndex()
		{
			// Simply iterate over the messages and reset at the end
			this.messageIndex = Collection.IncNumberSpace(this.messageIndex, this.messages.Length);
			
		} // /void IncIndex
	}
	
	[System.Serializable]
	public class EventMessenger
	{ // EventMessenger
		public EventMessages[] events;
		
		public string SayEvent(string eventName)
		{ // SayEvent
			// Find a list with events of this type
			
			bool eventFound = false;
			string ret = string.Empty;
			// If several entries share a name, each one advances, and the last match's line is
			// returned.
			foreach (EventMessages evLine in this.events)
			{
				if (evLine.eventName == eventName)
				{
					ret = evLine.randomMessage();
					eventFound = true;
				}
			}
			
			if (!eventFound) Debug.LogWarning("Console events: No event defined for "+eventName );
			
			return ret;
		} // /void SayEvent
		
		
		
	} // /class EventMessenger
	
	// Handles event messages
	public EventMessenger consoleMessages;
	
	// Say something at a specific time of the level
	// The values are in seconds
	[System.Serializable]
	public class TimedEvent
	{
		public string eventName;
		// Will be transformed into the start time in seconds
		public float happensAfter;
		// Randomize how soon
		public float random;
		// Repetition times
		public bool repeat;

		private bool hasHappened;
		private float cycleTime;

		/// <summary>
		/// cycleTime keeps the interval without jitter. With happensAfter 30 and random 5, the
		/// first firing is at 25..35 s, and each repeat comes another 25..35 s later.
		/// </summary>
		public void Start()
		{
			cycleTime = happensAfter;
			happensAfter += Random.Range(-random, random);
		}

		public bool HasHappened()
		{
			return hasHappened;
		}

		public void Happen()
		{
			if (repeat){
				happensAfter += cycleTime + Random.Range(-random, random);
			}else{
				hasHappened = true;
			}
		}

	}
	
	// Initial array
	public TimedEvent[] timedEvents;
	
	// Prevent events from flooding the console. Might be a bit erratic.
	public float timeBetweenMessages;
	public float messageLifetime;

	private List<string> waitingMessages;
	private float queueCD = 0;

	void Awake()
	{
		// Collection.ConsoleEvent and ConsoleSpawner look the object up by this name, and it
		// survives level loads.
		this.name = "Console";
		DontDestroyOnLoad(gameObject);
		MoveUp();
		myStyle = Collection.GetStyle(2);
		textRect = new Rect(xOffset, Screen.height - yOffset, Screen.width - xOffset, yOffset);
		
		InitializeTimedEvents();
		waitingMessages = new List<string>();
	}

	void InitializeTimedEvents()
	{
		foreach (var tEvent in timedEvents)
		{
			tEvent.Start();
		}
	}

	void UpdateTimedEvents()
	{
		foreach (var tEvent in timedEvents)
		{
			if (!tEvent.HasHappened() && tEvent.happensAfter < Time.timeSinceLevelLoad)
			{
				SayEvent(tEvent.eventName);
				tEvent.Happen();
			}
		}
	}
	
	void Update()
	{

		UpdateTimedEvents();

		UpdateWaitingLines();

	}

	void UpdateWaitingLines()
	{

		// One queued line is shown per timeBetweenMessages. The board clears messageLifetime
		// seconds after the last shown line: with 2 and 5, it clears once queueCD drops below -3.
		queueCD -= Time.deltaTime;

		if ((queueCD < 0) && (waitingMessages.Count > 0))
		{
			SetOutput(waitingMessages[0]);
			waitingMessages.RemoveAt(0);
			queueCD = timeBetweenMessages;

		}

		// Start clearing the board if there is no further message to display
		if (queueCD < (timeBetweenMessages - messageLifetime))
		{

			SetOutput("");

		}
	}

	public void Say(string newLine)
	{


		// Lines arriving while the console is down are dropped, not queued.
		if (up)
		{
			
			waitingMessages.Add(newLine);
		}
	}

	void SetOutput(string msg)
	{
			displayString = msg;
	}
	
	public void SayEvent(string eventName)
	{ // SayEvent
		// Names containing IMP raise the console first, so Say keeps their line.
		if(IsImportant(eventName))
		{
			MoveUp();
		}
		Say(this.consoleMessages.SayEvent(eventName));
	}
	
	private bool IsImportant(string s)
	{ // IsImportant
	   return (s.LastIndexOf("IMP") >= 0);
	}
	
	void MoveUp()
	{
		up = true;
		buttonizerDown.enabled = false;
		buttonizerUp.enabled = true;
	}
	
	void MoveDown()
	{
		up = false;
		buttonizerUp.enabled = false;
		buttonizerDown.enabled = true;
	}
	
	// I'll rather reinvent transparency than feel ashamed -.-
	void OnGUI()
	{
		// Draw text on GUI
		if (up)
		{
			GUI.depth = textGUIDepth;
		
			GUI.Label (textRect, this.displayString, myStyle);
		}
	}
	
	public void Click(string buttonName)
	{
		// Controlling buttons: Don't confuse.
		print(buttonName);
		// These names come from Buttonizer as object name plus button index.
		if (buttonName == "BDown0") MoveUp();
		
		if (buttonName == "BUp0") MoveDown();
		
	}
	
	// Do nothing
	public void GetMouse(string buttonName)
	{}
}
