using System;


namespace SELTERA
{
    public interface IViewController
    {
        string ID{ get; }

        void PresentViewController ();

		void PresentViewController (bool withAnimation);

		void PresentViewController (bool withAnimation, Action finishedCallback);

		void CloseViewController ();

		void CloseViewController (bool withAnimation);

		void CloseViewController (bool withAnimation, Action finishedCallback);

        void SetSortOrder(int sortOrder);

        void SetInteraction(bool enable);

        /// <summary>
        /// enable governs input and hide governs visibility; the two are set independently.
        /// </summary>
        void SetInteraction(bool enable, bool hide);

        /// <summary>
        /// The controller itself is passed, so one handler can serve several controllers.
        /// </summary>
        event Action<IViewController> EViewControllerOpened;

        event Action<IViewController> EViewControllerClosed;

        bool DisableOtherUIElements { get ; }
		// isPresent is a property that has to be set by any implementing classes.
		bool IsPresent { get; set; }

		// if stayOpen is defined, then the Other open viewcontroller's Close method will not be called.
		// this is useful if you want to keep a popup open, and close somewhere else in your scene.
		bool StayOpen {  get; }

		bool CloseOtherActiveViewControllers { get; }
    }


}
