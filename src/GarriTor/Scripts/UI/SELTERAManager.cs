using System.Collections.Generic;

namespace SELTERA
{
	public static class SELTERAManager
	{
		public static bool CanPresentViewControllers = true;

		static readonly List<IViewController> viewControllers = new List<IViewController>();

		public static void RegisterViewController(IViewController viewController)
		{
			if (viewControllers.Contains(viewController))
				return;
			viewControllers.Add(viewController);
			viewController.EViewControllerOpened += OnViewControllerOpened;
			viewController.EViewControllerClosed += OnViewControllerClosed;
		}

		public static void UnRegisterViewController(IViewController viewController)
		{
			viewControllers.Remove(viewController);
			viewController.EViewControllerOpened -= OnViewControllerOpened;
			viewController.EViewControllerClosed -= OnViewControllerClosed;
		}

		public static bool IsViewControllerTypePresent<T>()
		{
			return viewControllers.Exists(viewController => viewController is T);
		}

		static void OnViewControllerOpened(IViewController opened)
		{
			foreach (IViewController other in viewControllers.ToArray())
			{
				if (other == opened || !other.IsPresent)
					continue;
				if (opened.CloseOtherActiveViewControllers && !other.StayOpen)
					other.CloseViewController();
				else if (opened.DisableOtherUIElements)
					other.SetInteraction(false, false);
			}
		}

		static void OnViewControllerClosed(IViewController closed)
		{
			if (!closed.DisableOtherUIElements)
				return;
			foreach (IViewController other in viewControllers.ToArray())
			{
				if (other != closed && other.IsPresent)
					other.SetInteraction(true, false);
			}
		}
	}
}
