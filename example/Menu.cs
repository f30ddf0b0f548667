/*
 * Builds the menu half of the first scene: a uFrame kernel object with a MenuGraphLoader child,
 * then a canvas whose UIRootView holds the main-button, language and sound screens. Buttons and
 * the music slider are wired to view commands and sound events, and the static fields expose them
 * so Program and Book can press them and reach the canvas. Build must run before any of those
 * fields are read.
 */
using System;
using System.Linq;
using boots;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The menu part of the first scene: the uFrame kernel with its system loader, and the menu overlay's views.
public static class Menu
{
	public static UIRootView Root;
	public static MenuScreenView MainButtons;
	public static Button OpenSound, CloseMenu;
	public static Slider MusicSlider;

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	public static void Build()
	{
		GameObject kernel = new GameObject("uFrameKernel");
		kernel.AddComponent<uFrameKernel>();
		Child<MenuGraphLoader>(kernel, "MenuGraphLoader");
		uFrameKernel.Instance.OnEvent<GameReadyEvent>().Subscribe(_ => Debug.Log("uFrame: game ready"));

		GameObject canvas = new GameObject("MenuCanvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<EventSystem>();
		Root = canvas.AddComponent<UIRootView>();
		MainButtons = Screen<MenuScreenView>(canvas, "MainButtons");
		OpenSound = Child<Button>(canvas, "MenuButton");
		// The argument is the same string the sound screen is named by below.
		OpenSound.onClick.AddListener(() => Root.ExecuteClickShowMenu("SoundScreen"));
		CloseMenu = Child<Button>(MainButtons.gameObject, "CloseButton");
		CloseMenu.onClick.AddListener(MainButtons.ExecuteDoHideMenu);
		Screen<MenuScreenView>(canvas, "LanguageScreen");
		SoundScreenView sound = Screen<SoundScreenView>(canvas, "SoundScreen");
		MusicSlider = Child<Slider>(sound.gameObject, "MusicSlider");
		// The lookup goes through SoundScreenViewBase, where the private field is declared; the
		// derived type's GetField would return null here, and SetValue would then throw.
		typeof(SoundScreenViewBase).GetField("_VolumeMusicSlider", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sound, MusicSlider);
		SliderToSoundEvent toSound = MusicSlider.gameObject.AddComponent<SliderToSoundEvent>();
		toSound.music = true;
		toSound.slider = MusicSlider;
		MusicSlider.onValueChanged.AddListener(toSound.UpdateSnd);

		// With only the sound screen shown this logs "Menu opened: SoundScreen"; on close it logs
		// "Menu closed" and appends nothing.
		MenuEvents.instance.menuOpenState.Subscribe(open => Debug.Log("Menu " + (open ? "opened: " : "closed") + (open ? ShownScreens() : "")));
		SoundEvents.instance.volMusic.Subscribe(v => Debug.Log("Music volume " + v.ToString("F2")));
	}

	static T Screen<T>(GameObject canvas, string name) where T : MenuScreenViewBase
	{
		T screen = Child<T>(canvas, name);
		// _Name is given the GameObject's own name, so the two always match.
		screen._Name = name;
		return screen;
	}

	static string ShownScreens()
	{
		// Yields an empty string when no screen is shown.
		return string.Join(", ", Root.UIRoot.ScreenManager.Where(s => s.Shown).Select(s => s.Name).ToArray());
	}
}
