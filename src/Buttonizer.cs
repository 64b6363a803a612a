using UnityEngine;

/// <summary>
/// Draws a background and image buttons scaled from the design resolution to the screen, and
/// reports clicks to clickHandler by SendMessage.
/// </summary>
public class Buttonizer : MonoBehaviour
{
	// Das Hintergrundbild des Controllers, und ein Rect in das es geladen werden kann (intern)
	public Texture2D background;
	private Rect bgRect;
	
	// Mitte des Bildes, wird unten in Pixelkoordinaten umgerechnet (intern) und macht den Controller 
	// mit allen Inhalten nach relativ zum Bildschirm im Vollbild nutzbar
	private Vector2 bgCenterPoint;

	// Auflösungen des Bildes, ist auch Bildschirmgröße wenn "Stretch to Screen" angekreuzt ist
	public Vector2 nativeResolution;

	// Wichtig! Public Liste mit Editor-Buttons, und intern die "wahren" Buttons
	[System.Serializable]
	public class PublicButton
	{ // PublicButton
		// Aussehen des Buttons
		public Texture2D texture;
		public Texture2D hoverTexture;
		
		// Mittelpunkt des Buttons, Koordinaten in Editorpixeln
		public int x;
		public int y;
		
		// Anpassen der Textfield-Eigenschaften im Controller
		public TextField makeTextField;
	
		// Musik zum Buttondruck
		public AudioClip clickSound;
	} // /PublicButton
	
	
	public PublicButton[] createButtons;
	
	[System.Serializable]
	public class Button
	{ // Button
		// Aussehen des Buttons
		public Texture2D texture;
		public Texture2D hoverTexture;
	
		// Mittelpunkt des Buttons, Koordinaten in Editorpixeln. wird das Bild im Editor skaliert, bleiben diese gleich.
		public int x;
		public int y;
		
		// Rect auf den Bildschirm, wird von x, y berechnet
		public Rect rect;
		
		// Wird auf Button-texture gesetzt, bzw die hoverTexture, wenn der Mauszeiger über dem Button ist
		public Texture2D currentTexture;
		
		// Berechnet in Methode CalculateRectangles
		public Vector2 centerPoint;
		
		public bool isTextField;
		
		// Helfer für Editeinstellungen
		public TextField textField; 
		
		// Musik zum Buttondruck
		public AudioClip clickSound;

		public Button()
		{
			// Non-text buttons also get a TextField, so SetButtonText and GetButtonText work on
			// every button index.
			this.textField = new TextField();
		} // ctor
	} // /Button
	
	// Liste mit internen Buttons
	private Button[] buttons;
	
	// Der wichtige AudioSource, der die Clicksounds abgibt
	private AudioSource sound;
	////////////////////
	
	
	
	// Nur wichtig wenn der Bildschirm eine nicht vorgesehene Auflösung hat:
	// if stretchToScreen, wird das Bild an die Bildschirmauflösung angepasst
	// sonst wird das Bild in nativer Auflösung beibehalten und es können schwarze ränder entstehen
	public bool stretchToScreen;
	
	// GUI Depth
	public int GUIDepth;
	

	public bool drawBackground = true;

	// Textfeld-Eigenschaften
	[System.Serializable]
	public class TextField
	{ // TextField
		public bool isTextField;
		public string text;
		public bool locked;
		public int textStyleNumber;
		public GUIStyle textStyle;
		public int maxLength = 10;
	} // /TextField
	
	public GUIStyle defaultStyle;
	
	public bool disableButtons;
// ------------------------
	// Interner Helfer
	private bool hasNativeRatio;

	// Interner Helfer
	private bool widerThanTall;

	// Richtige Skalierungsfaktoren für alle Buttons und den Hintergrund
	private float scaleFactorX = 1;
	private float scaleFactorY = 1;

	// Bildschirmgröße für Errechnungen
	private float screenWidth;
	private float screenHeight;

	public MonoBehaviour clickHandler;

	// Start wird einmal am Anfang ausgeführt
	void Start()
	{
		// Bildschirmgröße am Anfang einmal auslesen
		// wird für errechnunge der Seitengröße gebraucht
		screenWidth  = Screen.width;
		screenHeight = Screen.height;
		// ------------------------------------
	
		// Audioquelle für Buttongeräusche erstellen
		sound = gameObject.AddComponent<AudioSource>();
		
		// Skalierungsfaktoren = Bildschirm durch Bildgröße
		CalculateScaleFactors(nativeResolution);
		
		// ButtonListe instanziieren
		InitializeButtons();
		
		// Mitte des Hintergrundes in Bildpixeln
		bgCenterPoint = nativeResolution / 2;
		// Koordinaten eine ebene tiefer im Texturraum, entsprechend der Skalierung
		bgCenterPoint.x *= scaleFactorX;
		bgCenterPoint.y *= scaleFactorY;
		
		// BGRect Orte ausrechnen und anpassen - bleibt gleich wegen 1/2 dimensions
		bgRect = new Rect(0, 0, 0, 0);
		// bgRect.width must be set before TopLeftX runs, because the side bar offset is read from
		// it. Example: design 1024x768 on a 1920x1080 screen without stretching gives factor
		// 1.40625, a 1440x1080 rect, and x = 720 + 240 - 720 = 240.
		bgRect.width =  nativeResolution.x * scaleFactorX; // "nativeResolution" kommt vom Editorbild - bzw wo es liegt
		bgRect.height = nativeResolution.y * scaleFactorY;
		
		// Korrekte Stelle ausrechnen
		bgRect.x = TopLeftX(bgRect.width,  bgCenterPoint);
		bgRect.y = TopLeftY(bgRect.height, bgCenterPoint);
		
		// Wrap modes einstellen
		SetWrapModes();
		
		// Button Koords ausrechnen
		CalculateRectangles();
		
		// With uniform scaling the uncovered bars show the camera background, so it is made black.
		if (!stretchToScreen)
		{
			// Gar nicht mit schwarzen Balken beschäftigen
			Camera.mainCamera.backgroundColor = Color.black;
		}
	} // /void Start
	
	// Hilfsmethoden für oben
	private int TopLeftX(float width, Vector2 center)
	{
		// Turns a scaled centre into a left edge. When the screen is wider than the scaled image,
		// half the unused width is added, and this offset is the same for the background and every
		// button.
		float x = center.x;
		
		if (widerThanTall && !hasNativeRatio)
		{
			// Wenn das Bild schmaler ist
			float w = (screenWidth - bgRect.width);
			x += w / 2;
		}
		x -= width / 2;
		return (int) x;
	}
	
	/// <summary>
	/// This is the vertical counterpart. When stretching, widerThanTall stays false, but
	/// bgRect.height equals the screen height, so the added offset is 0.
	/// </summary>
	private int TopLeftY(float height, Vector2 center)
	{
		float y = center.y;
		
		if ((!widerThanTall) && !hasNativeRatio)
		{
			// Wenn das Bild schmaler ist
			float h = (screenHeight - bgRect.height);
			y += h / 2;
		}
		y -= height / 2;
		return (int) y;
	}
	
	/// <summary>
	/// Keeps the createButtons order, which becomes the number in click messages. Every entry needs
	/// a texture, because its size is read here.
	/// </summary>
	void InitializeButtons ()
	{
		int i = 0;
		
		// Shopping list instanziieren
		System.Array.Resize (ref buttons, createButtons.Length);

		// Button Liste erstellen
		foreach (PublicButton b in createButtons) // durch shopping list gehen und Buttons aufbauen
		{
			buttons[i] = new Buttonizer.Button ();
			buttons[i].texture = b.texture;
			buttons[i].hoverTexture = b.hoverTexture;
			buttons[i].currentTexture = b.texture; // Damit es normal angezeigt wird
			if (buttons[i].hoverTexture == null)
				buttons[i].hoverTexture = buttons[i].texture; // Wenn es keine Hover texture gibt, damit die nicht versucht wird zu zeichnen
			buttons[i].x = b.x;
			buttons[i].y = b.y;
			buttons[i].rect = new Rect (0, 0, 0, 0);
			// Koordinaten im Texturraum des Originales ausrechnen
			buttons[i].centerPoint.x = b.x + b.texture.width / 2;
			buttons[i].centerPoint.y = b.y + b.texture.height / 2;
			
			if (b.makeTextField.isTextField)
			{
				// Eigenschaften übergeben
				buttons[i].isTextField = true;
				buttons[i].textField.isTextField = b.makeTextField.isTextField;
				buttons[i].textField.text = b.makeTextField.text;
				buttons[i].textField.maxLength = b.makeTextField.maxLength;
				buttons[i].textField.locked = b.makeTextField.locked;
				buttons[i].textField.textStyle = Collection.GetStyle(b.makeTextField.textStyleNumber);
			} else {
				buttons[i].isTextField = false;
			}
			
			buttons[i].clickSound = b.clickSound;
			
			i ++;
		} // /foreach ShopBtn
	} // /void InitializeButtons
	
	
			// -- Main Loop ----
	void Update()
	{
		// Errechnet die relative Mausposition von der Position innerhalb des Bildschirmes hin zu der Pixelposition, bezogen auf den Editor, falls der Bildschirm nicht die standardauflösung hat:
		// Ruft wegen Platzmangel eine weitere Methode auf, die die pixelposition berechnet:
		Vector2 newMouse = CalcMousePos(Input.mousePosition);
		
		// While disabled, hover and clicks stop, but the last chosen texture is still drawn.
		if (!disableButtons)
		{
			UpdateButtons(newMouse);
		}
	} // /void Update
	
	// Wird jedes GUI Event ausgeführt: zeichnet
	void OnGUI ()
	{
		GUI.depth = GUIDepth;
		
		if (drawBackground)
		{
			// Zuerst den Hintergrund, wird darüber überzeichnet
			GUI.DrawTexture (bgRect, background, ScaleMode.StretchToFill);
		}
		
		// Dann die Buttons
		DrawButtons();
	} // /void OnGUI
	

	/// <summary>
	/// curButtonNum counts all buttons, text fields included. The message argument is the object
	/// name plus this index, so "BUp" and 0 give "BUp0".
	/// </summary>
	void UpdateButtons(Vector2 mousePos)
	{
		int curButtonNum = 0;
		// Button-Hover Effekt
		foreach (Button b in buttons)
		{
			// Click is sent once on mouse release, and GetMouse every frame while the left button
			// is held. clickHandler needs receivers for both, or SendMessage logs an error.
			if (b.rect.Contains (mousePos))
			{
				// Die Hovertexture nehmen
				if (b.hoverTexture)
				{
					b.currentTexture = b.hoverTexture;
				}
				
				// Buttonpress
				if (Input.GetMouseButtonUp (0))
				{
					// Clicksignal: ButtonName ist der Objektname + Die Nummer des Buttons
					clickHandler.SendMessage("Click", this.gameObject.name + curButtonNum.ToString());
					
					if (b.clickSound != null)
					{
						sound.PlayOneShot (b.clickSound);
					}
				} // /if mouse up
				
				// Signal für halten
				if (Input.GetMouseButton (0))
				{
					// Clicksignal
					clickHandler.SendMessage("GetMouse", this.gameObject.name + curButtonNum.ToString());
				}
			} else {
				b.currentTexture = b.texture;
			}
			curButtonNum ++;
		} // /foreach
	} // /void UpdateButtons
	
	// Muss jedesmal ausgeführt werden wenn sich die Skalierung ändert
	void CalculateRectangles () {
		// centerPoint is scaled in place, so each call multiplies it again. It holds design pixels
		// only right after InitializeButtons.
		foreach (Button b in buttons) {
			// Textur-Raumkoordinaten des Buttons in den niedriger gezoomten Bildraum umrechnen
			b.centerPoint.x = b.centerPoint.x * scaleFactorX;
			b.centerPoint.y = b.centerPoint.y * scaleFactorY;

			b.rect.width = b.texture.width;
			b.rect.height = b.texture.height;
			
			// Größe des Buttons im niedriger gezoomten bildraum errechnen
			b.rect.width = (int)(b.rect.width * scaleFactorX);
			b.rect.height = (int)(b.rect.height * scaleFactorY);
			
			// Position des Buttons im Bildschirmraum errechnen
			b.rect.x = TopLeftX(b.rect.width, b.centerPoint);
			b.rect.y = TopLeftY(b.rect.height, b.centerPoint);
		}
	} // /void CalculateRectangles
	
	// Soll einmal einmal in Start aufgerufen werden, um herauszufinden, wie der Bildschirm skaliert ist
	void CalculateScaleFactors (Vector2 r)
	{
		// Without stretching, the smaller ratio is used for both axes so the whole image fits.
		// Stretching scales each axis on its own. hasNativeRatio needs exact float equality.
		float prop_x;
		float prop_y;
		float prop = 0;

		prop_x = Screen.width;
		prop_x /= r.x;
		prop_y = Screen.height;
		prop_y /= r.y;
		
		if (prop_x == prop_y)
			hasNativeRatio = true; // Falls das bild genau in den Bildschirm passt, brauch ich weder stretchToScreen noch scaleFactor

		if (!stretchToScreen)
		{ // Wenn zB eine 4:3- Textur auf einem 16:9- Bildschirm gezeigt wird, soll die Textur so hoch werden wie der Bildschirm - mehr nicht
			// Prop auf die kleinere setzen und die Texturen auf den kleineren faktor skalieren
			if (prop_x < prop_y)
			{
				prop = prop_x;
				widerThanTall = false;
			}
			else 
			{
				prop = prop_y;
				widerThanTall = true;
			}
			// Skalierter Faktor auf den skalierungsfaktor setzen
			scaleFactorX = prop;
			scaleFactorY = prop;
			
		} else {
			// Bild wird gestretched:
			scaleFactorX = prop_x;
			scaleFactorY = prop_y;
		}
	} // /void CalculateScaleFactors
	
	void DrawButtons()
	{
		
		// Control names count text-field buttons only, so Text0 is the first text field, not
		// button 0.
		int textNumber = 0;
		
		foreach (Button b in buttons)
		{
			// Texture zeichnen
			GUI.DrawTexture(b.rect, b.currentTexture);
			
			// Textfield zeichnen
			if (b.isTextField)
			{
				// Text zeichnen
				GUI.SetNextControlName("Text" + textNumber);
				
				if (b.textField.textStyle == null)
				{
					b.textField.textStyle = defaultStyle;
				}
				if (!b.textField.locked)
				{
					// Textfeld darstellen
					b.textField.text = GUI.TextField (b.rect, b.textField.text, b.textField.maxLength, b.textField.textStyle);
				} else { // ist nicht zum bearbeiten:
					// Als statisches Label darstellen
					GUI.Label (b.rect, b.textField.text, b.textField.textStyle);
				}
				
				textNumber ++;
			}
		}
	} // /void DrawButtons
	
	public void SetButtonText(int buttonIndex, string text)
	{
		buttons[buttonIndex].textField.text = text;
	}
	
	public string GetButtonText(int buttonIndex)
	{
		return buttons[buttonIndex].textField.text;
	}
	
	public void SetGUIStyle(int buttonIndex, GUIStyle newStyle)
	{
		buttons[buttonIndex].textField.textStyle = newStyle;
		print ("Setting style of " + buttonIndex.ToString() + " to " + newStyle.name);
	}

	/// <summary>
	/// Input.mousePosition has its origin bottom-left, while GUI rects use top-left. On a 1080 px
	/// high screen, y = 1000 becomes 80.
	/// </summary>
	Vector2 CalcMousePos (Vector3 v)
	{
		Vector2 mousePos;
		mousePos.x = v.x;
		mousePos.y = Screen.height - v.y;
		return mousePos;
	}

	// ------------------------

	// Wrapt die Texturen - wärst du gerne bei jedem Buttondruck, aber 32bit Platzverschwendung damit ist okay
	void SetWrapModes () {
		// The background is only touched when it will be drawn. Clamp stops scaled edges from
		// sampling the opposite side.
		if (drawBackground)
		{
			background.wrapMode = TextureWrapMode.Clamp;
		}
		
		foreach (Button b in buttons)
		{
			b.texture.wrapMode = TextureWrapMode.Clamp;
			b.hoverTexture.wrapMode = TextureWrapMode.Clamp;
		}
	} // /void SetWrapmodes
	////////
} // /class Buttonizer
