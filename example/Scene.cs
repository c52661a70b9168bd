using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the main scene from the real classes, as the scene file would. Build order: the lobby's
/// list prefabs, the core objects (network, sound, resources, PanelMiniGame), then each area's
/// Build* (their mini games and GameController's board popups made there are picked up by the
/// fields of MiniGameManager and GameController, made last).
/// </summary>
public static partial class Scene
{
	static readonly List<Component> built = new List<Component>();

	static partial void BuildBoards(GameObject root);

	static partial void BuildTaiXiu(GameObject root);

	static partial void BuildTcc(GameObject root);

	static partial void BuildSlot(GameObject root);

	public static void Register()
	{
		EngineHost.RegisterScene("Main", delegate { Build(); });
	}

	public static GameObject Build()
	{
		built.Clear();
		GameObject root = new GameObject("UI Root");
		GameObject gameItem = Prefab<GameItem>("Prefabs/GameItem");
		Prefab<BoardItem>("Prefabs/BoardItem");
		Prefab<GameItem>("Prefabs/GMiniInBoard");

		Make<NetworkManager>(root);
		Make<NetworkController>(root);
		Make<SoundController>(root);
		Make<ResourceControllers>(root);
		PanelMiniGame panelMiniGame = Make<PanelMiniGame>(root);
		panelMiniGame.Mark.SetActive(false);

		BuildBoards(root);
		BuildTaiXiu(root);
		BuildTcc(root);
		BuildSlot(root);

		Make<MiniGameManager>(root);
		GameController gc = Make<GameController>(root);
		gc.PanelGeneral.GameItemObj = gameItem;
		gc.PanelGeneral.LightEffect.SetActive(false);
		gc.PanelGeneral.MarkNewMail.gameObject.SetActive(false);
		Make<UILabel>(gc.PanelGeneral.MarkNewMail.gameObject);
		gc.lblNews.transform.SetParent(gc.PopupNews.transform, false);
		gc.PanelListMiniInGame.Background.gameObject.AddComponent<TweenScale>();
		foreach (Component view in new Component[] { gc.PopupConfirm, gc.PopupConfirm2, gc.PopupUserInfos, gc.PopupSettings, gc.PopupGift,
			gc.PopupRankings, gc.PopupCashOut, gc.PopupInviteToPlay, gc.PopupSlider, gc.PanelGeneral.ShopPanel, gc.PanelListMiniInGame, gc.Toast })
		{
			view.gameObject.SetActive(false);
		}
		gc.PopupNews.SetActive(false);
		gc.Loading.SetActive(false);
		return root;
	}

	/// <summary>
	/// The texts of the active labels (toasts and popups included), one per line.
	/// </summary>
	public static string Screen()
	{
		List<string> texts = new List<string>();
		foreach (GameObject go in EngineHost.AllObjects)
		{
			if (go.activeInHierarchy)
			{
				foreach (UILabel label in go.GetComponents<UILabel>())
				{
					if (!string.IsNullOrEmpty(label.text))
					{
						texts.Add(label.text);
					}
				}
			}
		}
		return string.Join("\n", texts);
	}

	/// <summary>
	/// A prefab of T registered as resource path.
	/// </summary>
	public static GameObject Prefab<T>(string path) where T : Component
	{
		GameObject prefab = Make<T>(null, typeof(T).Name).gameObject;
		EngineHost.RegisterResource(path, prefab);
		return prefab;
	}

	/// <summary>
	/// A child of parent with a T, its fields wired as a scene file would set them: a component
	/// field gets a new child holding that component (the scene's object of that exact type when
	/// the game's own class already has one), a GameObject or Transform field a new child, arrays
	/// and lists an empty one.
	/// </summary>
	public static T Make<T>(GameObject parent, string name = null) where T : Component
	{
		return (T)Make(typeof(T), parent, name);
	}

	static Component Make(Type type, GameObject parent, string name)
	{
		GameObject go = new GameObject(name ?? type.Name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		go.SetActive(false);
		Component component = go.AddComponent(type);
		built.Add(component);
		Wire(component);
		go.SetActive(true);
		return component;
	}

	static void Wire(Component component)
	{
		for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(component) != null)
				{
					continue;
				}
				Type ft = f.FieldType;
				if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					Component existing = ft.Assembly == typeof(GameController).Assembly
						? built.Find(c => c != null && c.GetType() == ft && c.transform.root == component.transform.root) : null;
					f.SetValue(component, existing != null ? existing : Make(ft, component.gameObject, f.Name));
				}
				else if (ft == typeof(GameObject) || ft == typeof(Transform))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.SetParent(component.transform, false);
					f.SetValue(component, ft == typeof(GameObject) ? (object)child : child.transform);
				}
				else if (ft.IsArray)
				{
					f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(component, Activator.CreateInstance(ft));
				}
			}
		}
	}
}
