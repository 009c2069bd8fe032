// Does the engine's part for two screens that a game would write: a root menu and a popup.
using System;
using DG.Tweening;
using SELTERA;
using UnityEngine;

namespace Example
{
	class MainMenu : SELTERAViewController<MainMenu>
	{
		public MainMenu()
		{
			IsRootViewController = true;
		}
	}

	class Popup : SELTERAViewController<Popup>
	{
	}

	static class Program
	{
		static MainMenu menu;
		static Popup popup;

		static void Main()
		{
			menu = new GameObject("MainMenu").AddComponent<MainMenu>();
			popup = new GameObject("Popup").AddComponent<Popup>();
			PlayFrames(20);

			popup.PresentViewController(true, () => Console.WriteLine("Popup opened"));
			for (int i = 0; i < 4; i++)
				PlayFrames(5);

			popup.CloseViewController(true, () => Console.WriteLine("Popup closed"));
			for (int i = 0; i < 4; i++)
				PlayFrames(5);
		}

		// Plays frames of 1/60 s, then tells what the screens show.
		static void PlayFrames(int count)
		{
			for (int frame = 0; frame < count; frame++)
				DOTween.ManualUpdate(1f / 60, 1f / 60);
			Console.WriteLine("menu present: {0}, interactable: {1}; popup present: {2}, visible: {3}, scale: {4:0.00}",
				menu.IsPresent, menu.IsInteractable, popup.IsPresent, popup.GetComponent<Canvas>().enabled, popup.transform.localScale.x);
		}
	}
}
