// Stand-in for 2D Toolkit (tk2d), the game's 2D interface kit: text meshes, sprites, buttons, the UI
// camera and touch items. Nothing is drawn; texts, colours and presses are kept so the game can run.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public Texture2D texture;
}

public class tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) { return new tk2dSpriteCollectionSize(); }
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int spriteId;
	public tk2dSpriteCollectionData Collection;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

	/// <summary>A new object with a sprite of the texture; its collection sits on an object of its own.</summary>
	public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		GameObject collection = new GameObject("SpriteCollection");
		collection.AddComponent<tk2dSpriteCollectionData>().texture = texture;
		GameObject go = new GameObject("Sprite");
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.Collection = collection.GetComponent<tk2dSpriteCollectionData>();
		go.AddComponent<Renderer>();
		return go;
	}
}

/// <summary>Pressing it sends messageName to targetObject.</summary>
public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public float targetScale = 1.1f;

	public void Press()
	{
		if (targetObject != null && messageName != "") targetObject.SendMessage(messageName);
	}
}

public class tk2dCamera : MonoBehaviour
{
	public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}

/// <summary>Would keep its object at a screen corner; the scene places it once.</summary>
public class tk2dCameraAnchor : MonoBehaviour { }

public class tk2dUITouch
{
	public Vector2 position;
}

/// <summary>A touchable area: the host's touches come in through Down and Up.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public tk2dUITouch Touch = new tk2dUITouch();

	public void Down(Vector2 screenPosition)
	{
		Touch.position = screenPosition;
		if (OnDown != null) OnDown();
	}

	public void Up()
	{
		if (OnRelease != null) OnRelease();
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dUIManager : MonoBehaviour
{
	public static tk2dUIManager Instance { get; private set; }
	public tk2dCamera uiCamera;

	void Awake() { Instance = this; }

	public Camera GetUICameraForControl(GameObject control) { return uiCamera.ScreenCamera; }
}
