// Helpers the scene builders share: objects placed under a parent, labels, blank art, and the animal
// collection that both scenes hold.
using UnityEngine;
using UnityEngine.UI;

public static class Scenery
{
	public static readonly string[] Animals = { "Chicken", "Sheep", "Pig", "Rabbit", "Goat", "Cow", "Bear", "Lion", "Elephant", "Dragon" };

	/// <summary>
	/// A new object at (x, y) from its parent, active unless told otherwise.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		Vector3 origin = new Vector3(0, 0, 0);
		if (parent != null) {
			g.transform.parent = parent.transform;
			origin = parent.transform.position;
		}
		g.transform.position = new Vector3(origin.x + x, origin.y + y, 0);
		g.SetActive(active);
		return g;
	}

	public static Text Label(string name, GameObject parent, string text, bool active = true)
	{
		Text label = Make(name, parent, 0, 0, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Blank placeholder art and sound: only a name.
	/// </summary>
	public static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	public static AudioClip Sound(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The animal shop: tag CollectionManager, its closed "Collection Menu" with a button for each
	/// animal (Image, "Image Locked", "Image Unlocked" and its price in "Value") and the "XP" label.
	/// </summary>
	public static CollectionManager Collection(GameObject parent)
	{
		float[] prices = { 0, 50, 100, 200, 100, 100, 250, 400, 400, 1000 };
		CollectionManager shop = Make("Collections", parent).AddComponent<CollectionManager>();
		shop.gameObject.tag = "CollectionManager";
		GameObject menu = Make("Collection Menu", shop.gameObject, 0, 0, false);
		GameObject[] animals = new GameObject[Animals.Length];
		for (int i = 0; i < Animals.Length; i++) {
			GameObject animal = animals[i] = Make(Animals[i], menu);
			animal.AddComponent<Image>().sprite = Art(Animals[i]);
			Make("Image Locked", animal).AddComponent<Image>();
			Make("Image Unlocked", animal, 0, 0, false).AddComponent<Image>();
			Label("Value", animal, prices[i] + "xp");
			Buttons.Add(Animals[i], animal, () => shop.unlockedAnimal(animal));
		}
		shop.chicken = animals[0];
		shop.sheep = animals[1];
		shop.pig = animals[2];
		shop.rabbit = animals[3];
		shop.goat = animals[4];
		shop.cow = animals[5];
		shop.bear = animals[6];
		shop.lion = animals[7];
		shop.elephant = animals[8];
		shop.dragon = animals[9];
		Text xp = Label("XP", menu, "XP");
		Label("Value", xp.gameObject, "");
		shop.xp = xp.gameObject;
		Buttons.Add("CollectionBack", Make("Back", menu), () => shop.ToggleCollectionsMenu(false));
		return shop;
	}
}
