using System;
using System.Collections.Generic;
using DG.Tweening;
using SELTERA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GarriTor.Tests
{
	// SELTERAManager, the subview lists and the running tweens are static: the tests stay in one class.
	public class ViewControllerTests : IDisposable
	{
		class Screen : SELTERAViewController<Screen>
		{
			public int opened, closed;

			protected override void OnViewControllerOpened()
			{
				opened++;
			}

			protected override void OnViewControllerClosed()
			{
				closed++;
			}
		}

		class Other : SELTERAViewController<Other> { }

		class Root : SELTERAViewController<Root>
		{
			public Root()
			{
				IsRootViewController = true;
			}
		}

		class Persistent : SELTERAViewController<Persistent>
		{
			public Persistent()
			{
				persistThroughScenes = true;
				RemoveInstanceAfterClose = true;
			}
		}

		class Sized : SELTERAViewController<Sized>
		{
			protected override void Init()
			{
				Init(new Vector2(300, 200), CanvasScaler.ScaleMode.ConstantPixelSize, RenderMode.WorldSpace, false, ViewControllerPriority.HIGH);
				Init(new Vector2(1, 1), CanvasScaler.ScaleMode.ScaleWithScreenSize, RenderMode.ScreenSpaceOverlay, true, ViewControllerPriority.NORMAL);
			}
		}

		class Parent : SELTERAViewController<Parent>
		{
			public void Toggle(Parent view)
			{
				AddOrRemoveSubview(view);
			}
		}

		readonly List<GameObject> made = new List<GameObject>();

		T Make<T>() where T : SELTERAViewController<T>, new()
		{
			T viewController = new GameObject(typeof(T).Name).AddComponent<T>();
			made.Add(viewController.gameObject);
			return viewController;
		}

		public void Dispose()
		{
			foreach (GameObject gameObject in made)
				UnityEngine.Object.Destroy(gameObject);
			DOTween.KillAll(false);
		}

		[Fact]
		public void PresentInitialisesRegistersShowsAndGrowsToFullScale()
		{
			Screen vc = Make<Screen>();
			Canvas canvas = vc.GetComponent<Canvas>();
			canvas.enabled = false;
			vc.GetComponent<CanvasGroup>().interactable = false;
			vc.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
			IViewController raised = null;
			vc.EViewControllerOpened += opened => raised = opened;
			bool finished = false;

			vc.PresentViewController(true, () => finished = true);

			Assert.Equal(CanvasScaler.ScaleMode.ScaleWithScreenSize, vc.GetComponent<CanvasScaler>().uiScaleMode);
			Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
			Assert.True(canvas.pixelPerfect);
			Assert.True(vc.ParentUIElement.sizeDelta == new Vector2(10, 10));
			Assert.True(SELTERAManager.IsViewControllerTypePresent<Screen>());
			Assert.True(vc.IsPresent && canvas.enabled && vc.IsInteractable);
			Assert.Same(vc, raised);
			Assert.Equal(1, vc.opened);
			Assert.Equal("Screen", vc.ID);
			DOTween.ManualUpdate(0.125f, 0.125f);
			Assert.Equal(0.5f, vc.ParentUIElement.localScale.x, 3);
			Assert.False(finished);
			DOTween.ManualUpdate(0.125f, 0.125f);
			Assert.True(vc.ParentUIElement.localScale == Vector3.one);
			Assert.True(finished);
		}

		[Fact]
		public void PresentWithoutAnimationCallsTheCallbackAtOnce()
		{
			Screen vc = Make<Screen>();
			bool finished = false;

			vc.PresentViewController(false, () => finished = true);

			Assert.True(finished && vc.IsPresent);
		}

		[Fact]
		public void CloseShrinksThenHidesAndRaisesClosed()
		{
			Screen vc = Make<Screen>();
			vc.PresentViewController(false);
			IViewController raised = null;
			vc.EViewControllerClosed += closed => raised = closed;
			bool finished = false;

			vc.CloseViewController(true, () => finished = true);
			DOTween.ManualUpdate(0.125f, 0.125f);

			Assert.Equal(0.5f, vc.ParentUIElement.localScale.x, 3);
			Assert.True(vc.IsPresent && vc.IsVisible);
			DOTween.ManualUpdate(0.125f, 0.125f);
			Assert.False(vc.IsPresent || vc.IsVisible || vc.IsInteractable);
			Assert.Same(vc, raised);
			Assert.Equal(1, vc.closed);
			Assert.True(finished);
			vc.PresentViewController(false);
			Assert.Equal(1f, vc.ParentUIElement.localScale.x);
		}

		[Fact]
		public void CloseWithoutAnimationIsImmediateAndClosingAgainDoesNothing()
		{
			Screen vc = Make<Screen>();
			vc.PresentViewController(false);
			int finished = 0;

			vc.CloseViewController(false, () => finished++);
			Assert.False(vc.IsPresent || vc.IsVisible);
			vc.CloseViewController(false, () => finished++);

			Assert.Equal(1, finished);
			Assert.Equal(1, vc.closed);
		}

		[Fact]
		public void PresentingIsRefusedWhileTheManagerForbidsIt()
		{
			Screen vc = Make<Screen>();
			SELTERAManager.CanPresentViewControllers = false;
			try
			{
				vc.PresentViewController(false);
			}
			finally
			{
				SELTERAManager.CanPresentViewControllers = true;
			}

			Assert.False(vc.IsPresent);
			Assert.False(SELTERAManager.IsViewControllerTypePresent<Screen>());
		}

		[Fact]
		public void PresentingOneAlreadyPresentClosesIt()
		{
			Screen vc = Make<Screen>();
			vc.PresentViewController(false);

			vc.PresentViewController(false);

			Assert.False(vc.IsPresent || vc.IsVisible);
		}

		[Fact]
		public void RemoveInstanceAfterCloseClearsHandlersDestroysAndUnregisters()
		{
			Screen vc = Make<Screen>();
			vc.RemoveInstanceAfterClose = true;
			int opened = 0, closed = 0;
			vc.EViewControllerOpened += _ => opened++;
			vc.EViewControllerClosed += _ => closed++;
			vc.PresentViewController(false);

			vc.CloseViewController(false);

			Assert.Equal(1, closed);
			Assert.Null(vc.gameObject.GetComponent<Canvas>());
			Assert.False(SELTERAManager.IsViewControllerTypePresent<Screen>());
			vc.PresentViewController(false);
			SELTERAManager.UnRegisterViewController(vc);
			Assert.Equal(1, opened);
		}

		[Fact]
		public void PersistThroughScenesKeepsTheInstanceAndItsRegistration()
		{
			Persistent vc = Make<Persistent>();
			Assert.False(vc.RemoveInstanceAfterClose);
			vc.PresentViewController(false);

			UnityEngine.Object.Destroy(vc.gameObject);

			Assert.True(SELTERAManager.IsViewControllerTypePresent<Persistent>());
			SELTERAManager.UnRegisterViewController(vc);
		}

		[Fact]
		public void RootViewControllerPresentsItselfOnAwake()
		{
			Root vc = Make<Root>();

			Assert.True(vc.IsPresent);
			Assert.True(SELTERAManager.IsViewControllerTypePresent<Root>());
			DOTween.ManualUpdate(0.25f, 0.25f);
			Assert.True(vc.ParentUIElement.localScale == Vector3.one);
		}

		[Fact]
		public void InitForSubclassesAppliesItsSettingsOnce()
		{
			Sized vc = Make<Sized>();

			vc.PresentViewController(false);

			Assert.Equal(CanvasScaler.ScaleMode.ConstantPixelSize, vc.GetComponent<CanvasScaler>().uiScaleMode);
			Assert.Equal(RenderMode.WorldSpace, vc.GetComponent<Canvas>().renderMode);
			Assert.False(vc.GetComponent<Canvas>().pixelPerfect);
			Assert.Equal(Sized.ViewControllerPriority.HIGH, vc.ViewPriority);
			Assert.True(vc.ParentUIElement.sizeDelta == new Vector2(300, 200));
		}

		[Fact]
		public void SortOrderAndInteraction()
		{
			Screen vc = Make<Screen>();
			vc.PresentViewController(false);
			Canvas canvas = vc.GetComponent<Canvas>();

			vc.SetSortOrder(5);
			Assert.Equal(5, canvas.sortingOrder);
			vc.SetInteraction(false, false);
			Assert.False(vc.IsInteractable);
			Assert.True(canvas.enabled);
			vc.SetInteraction(true);
			Assert.True(vc.IsInteractable);
			Assert.False(canvas.enabled);
		}

		[Fact]
		public void ManagerClosesOthersButSparesStayOpenAndGivesInteractionBack()
		{
			Screen spared = Make<Screen>();
			spared.stayOpen = true;
			Other other = Make<Other>();
			other.disableOtherUIElements = false;
			Screen closer = Make<Screen>();
			closer.closeOtherActiveViewControllers = true;
			spared.PresentViewController(false);
			other.PresentViewController(false);

			closer.PresentViewController(false);
			DOTween.ManualUpdate(0.25f, 0.25f);

			Assert.False(other.IsPresent);
			Assert.True(spared.IsPresent && spared.IsVisible);
			Assert.False(spared.IsInteractable);
			closer.CloseViewController(false);
			Assert.True(spared.IsInteractable && spared.IsVisible);
			SELTERAManager.RegisterViewController(other);
			SELTERAManager.UnRegisterViewController(other);
			Assert.False(SELTERAManager.IsViewControllerTypePresent<Other>());
		}

		[Fact]
		public void AddOrRemoveSubviewTogglesTheSharedList()
		{
			Parent first = Make<Parent>();
			Parent second = Make<Parent>();

			first.Toggle(second);
			first.Toggle(first);
			Assert.Equal(2, first.subviewsCount);
			first.Toggle(second);
			Assert.Equal(1, first.subviewsCount);
		}
	}
}
