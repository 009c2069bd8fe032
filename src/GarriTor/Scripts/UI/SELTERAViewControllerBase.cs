/*
 * A generic base for Unity UI screens that shows and hides a view by switching its Canvas and
 * CanvasGroup on or off. Each subclass also inherits singleton handling from ORSingletonBase.
 * Presenting registers the view with SELTERAManager and runs Init first if it has not run yet. It
 * then calls SetViewState(true) and can scale ParentUIElement up from zero with a DOTween
 * animation. Closing runs the reverse scale animation and only calls SetViewState(false) when it
 * ends. SetViewState raises the opened and closed events and the virtual hooks, and with
 * RemoveInstanceAfterClose it also removes every handler and destroys the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace SELTERA
{

	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(Canvas))]
	[RequireComponent(typeof(CanvasGroup))]
	[RequireComponent(typeof(CanvasScaler))]
	[RequireComponent(typeof(GraphicRaycaster))]
	public class SELTERAViewController<T> : ORSingletonBase<T>, IViewController where T : SELTERAViewController<T>, new()
	{

		public enum ViewControllerPriority
		{
			NORMAL,
			HIGH
		}

		public RectTransform ParentUIElement;
		public bool disableOtherUIElements = true;

		#region Instance properties

		/// <summary>
		/// Hidden from the debugger so that only the ViewPriority property appears; its value is
		/// set only through Init.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		ViewControllerPriority viewPriority;

	    public ViewControllerPriority ViewPriority
		{
			get{ return viewPriority; }
			private set { viewPriority = value; }
		}

		public bool AnimateViewController = true;
		public bool IsRootViewController = false;
        public bool closeOtherActiveViewControllers = false;
        public bool RemoveInstanceAfterClose = false;

		/// <summary>
		/// Holds the last size passed to SetViewSize; it stays at its default when Init is given
		/// Vector2.zero.
		/// </summary>
		protected Vector2 viewSize;
		protected CanvasScaler m_canvasScaler;
		protected GraphicRaycaster m_raycaster;
		protected CanvasGroup m_canvasgroup;
		protected Canvas m_canvas;
		protected RectTransform m_transform;
        /// <summary>
        /// Copies the count of the static subViews list, but only on the instance that called
        /// AddOrRemoveSubview, so other instances can hold an older number.
        /// </summary>
        public int subviewsCount;
		public bool DisableOtherUIElements { get { return disableOtherUIElements; } }
		#endregion

		/// <summary>
		/// Uses the runtime type name, so a subclass named MainMenu reports "MainMenu"; ID returns
		/// the same string.
		/// </summary>
		public override string ResourceName	{
			get {
				return GetType().Name;
			}
		}

		public string ID
		{
			get {
				return ResourceName;
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		bool isPresent;

		public bool IsPresent {
			get {
				return isPresent;
			} set {
				isPresent = value;
			}
		}

		public bool allowMultipleInstances;
		public bool stayOpen;

		public bool CloseOtherActiveViewControllers
		{
			get {
				return closeOtherActiveViewControllers;
			}
		}

		/// <summary>
		/// Reads and writes Canvas.enabled directly, so it needs CacheComponents (run by Init) to
		/// have set m_canvas first.
		/// </summary>
		public bool IsVisible
		{
			get{ return m_canvas.enabled; }
			private set 
			{ 
				MonoBehaviour.print("Setting visibility for "+ gameObject.name + " value : " + value);
				m_canvas.enabled = value;}
		}

		public bool IsInteractable
		{
			get{ return m_canvasgroup.interactable; }
			set{ m_canvasgroup.interactable = value; }
		}

		public bool StayOpen{ get { return stayOpen; } }



		#region MonoBehaviour

        public void SetInteraction(bool enable)
        {
            SetInteraction(enable, true);
        }



        /// <summary>
        /// Both null checks make this do nothing before Init. Note that the one-argument overload
        /// passes hide = true, so SetInteraction(true) makes the view interactable but also
        /// disables its canvas.
        /// </summary>
        public void SetInteraction(bool enable, bool hide)
        {
            if (m_canvasgroup != null)
                m_canvasgroup.interactable = enable;

            if (m_canvas != null)
                m_canvas.enabled = !hide;
        }

		void Awake ()
		{
			// A root view presents itself as soon as it wakes, which goes through the lazy Init
			// path in PresentViewController.
			if (IsRootViewController)
			{
				PresentViewController();
			}

            // A view that persists through scenes is never destroyed on close, whatever the
            // inspector value says.
            if (persistThroughScenes)
            {
                RemoveInstanceAfterClose = false;
            }
        }

        /// <summary>
        /// Defaults: no resize, scale with screen size, screen-space overlay, pixel perfect and
        /// NORMAL priority; every overload ends in the five-argument Init.
        /// </summary>
        protected virtual void Init()
        {
            Init(Vector2.zero);
        }

        protected void Init(Vector2 viewSize)
		{
			Init(viewSize, CanvasScaler.ScaleMode.ScaleWithScreenSize, RenderMode.ScreenSpaceOverlay);
		}

		protected void Init(Vector2 viewSize, CanvasScaler.ScaleMode scaleMode, RenderMode rendermode)
		{
			Init(viewSize, scaleMode, rendermode, true, ViewControllerPriority.NORMAL);
		}
		/// <param name="viewSize">If Vector2.Zero, no changes are applied.</param>
		protected virtual void Init(Vector2 viewSize, CanvasScaler.ScaleMode scaleMode, RenderMode rendermode, bool pixelPerfect, ViewControllerPriority priority)
		{
        	
			// Only the first call has any effect, so later calls with other parameters are
			// ignored.
			if (wasInitialized)
				return;

			DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.Default);

			// Components must be cached before SetCanvasModes, because it uses m_canvasScaler and
			// m_canvas.
			CacheComponents();
			SetCanvasModes(scaleMode, rendermode, pixelPerfect);
			ViewPriority = priority;

			if (viewSize != Vector2.zero)
				SetViewSize(viewSize);

			wasInitialized = true;

            Debug.LogWarning(String.Format("Initialized successfully with params:\nviewsize:{0}\nscaleMode:{1}\nrendermode:{2}\npixelperfect:{3}\npriority:{4}", viewSize, scaleMode , rendermode , pixelPerfect , priority));
		}


        
        bool wasInitialized;

        void OnDisable()
        {
            // A view that persists through scenes stays registered with the manager while it is
            // disabled.
            if (SELTERAManager.IsViewControllerTypePresent<T>() && !persistThroughScenes)
                SELTERAManager.UnRegisterViewController(this);
        }

		#endregion

		#region ViewController
		/// <summary>
		/// Static, so a single list is shared by every instance of the same closed type T.
		/// </summary>
		protected static List<T> subViews = new List<T>();

		// Adds the view to the current list of subviews, or removes it if already listed
		protected void AddOrRemoveSubview(T view)
		{
            if (subViews.Contains (view)) {
				subViews.Remove (view);
			}
			else{
				subViews.Add (view);
			}
            subviewsCount = subViews.Count;

		}

		public virtual void PresentViewController()
		{
			PresentViewController(AnimateViewController);
		}

		public virtual void PresentViewController(bool withAnimation)
		{
			PresentViewController(withAnimation, null);
		}

		public virtual void PresentViewController(bool withAnimation, Action finishedCallback)
		{
			
			// When the manager blocks presenting, this returns early and finishedCallback never
			// runs.
			if (!SELTERAManager.CanPresentViewControllers)
			{
				Debug.LogWarning("--- WARNING! -- You are trying to present a viewcontroller but CanPresentViewControllers is set to false.\n"+
					"Please check if this behaviour is desired, if not then set it to true in FMGUIManager! ");
				return;
			}
			// Init sets wasInitialized, so the repeated call gets past this branch and presents
			// normally.
			if (!wasInitialized)
			{
				Debug.LogWarning("Was not initialized before calling default Init overload");
				Init();
				PresentViewController(withAnimation, finishedCallback);
				return;
			}
			// Registration happens before the IsPresent check, so presenting an open view
			// registers it again.
			SELTERAManager.RegisterViewController(this);


			// By default, presenting an already open view closes it at once without animation and
			// does not invoke finishedCallback.
			if (IsPresent)
			{
				// viewcontroller overloads can define here what happens if attempt to present gets called and there's already a instance active of this vc.
				Debug.LogWarning("Viewcontroller" + name + " already open running AlreadyPresentedDefaultBehaviour(), overwrite it if you want a different behaviour when a specific viewcontroller is presented already and allowmultipleinstances is not true");
				AlreadyPresentedDefaultBehaviour(withAnimation, finishedCallback);
				return;
			}

			// State and the opened event change before the animation starts, so handlers run while
			// the view is still at scale zero.
			SetViewState(true);

			if (withAnimation)
			{
				this.DefaultOpenAnimation(()=>{
					if (finishedCallback != null) finishedCallback();
				});

			}
			else
			{
				// Resets the scale, since an earlier animated close leaves ParentUIElement at
				// zero.
				ParentUIElement.localScale = Vector3.one;
				if (finishedCallback != null) finishedCallback();
			}


		}
		protected virtual void AlreadyPresentedDefaultBehaviour(bool withAnimation, Action callback)
		{
			CloseViewController(false);
		}



		public void CloseViewController()
		{
			CloseViewController(AnimateViewController);
		}

		public virtual void CloseViewController(bool withAnimation)
		{
			CloseViewController(withAnimation, null);
		}

		public virtual void CloseViewController(bool withAnimation, Action finishedCallback)
		{
			// Closing a view that is not present does nothing, and the callback is not invoked.
			if (!IsPresent)
				return;
			
			if(withAnimation)
			{
				// IsPresent stays true for the 0.25 s tween and only turns false in the completion
				// callback.
				this.DefaultCloseAnimation(()=>{
					SetViewState(false);
					if (finishedCallback != null) finishedCallback();
				});

			}
			else
			{
				SetViewState(false);
				if (finishedCallback != null) finishedCallback();
			}
		}
		IEnumerator closevc(bool enabled)
		{
			yield return null;
			SetViewState(enabled);
		}

		#endregion

		#region Utils

		public void SetSortOrder(int sortOrder)
		{
			// Requires m_canvas, so it must not be called before Init.
			m_canvas.sortingOrder = sortOrder;
		}
	
		#endregion
        
        
        #region Protected methods

        void CacheComponents()
		{
			m_transform = transform.GetComponent<RectTransform>();
			m_canvasScaler = transform.GetComponent<CanvasScaler>();
			m_raycaster = transform.GetComponent<GraphicRaycaster>();
			m_canvasgroup = transform.GetComponent<CanvasGroup>();
			m_canvas = transform.GetComponent<Canvas>();
            // Falls back to the controller's own RectTransform, which RequireComponent ensures
            // exists, so the error log is reached only if that component is missing.
            if (ParentUIElement == null)
            {
                ParentUIElement = transform.GetComponent<RectTransform>();
                if (ParentUIElement == null)
                    Debug.LogError("ParentUIElement can't be null!");

            }



		}

		protected virtual void SetCanvasModes(CanvasScaler.ScaleMode scalemode, RenderMode rendermode, bool pixelPerfect)
		{
            m_canvasScaler.uiScaleMode = scalemode;
            m_canvas.renderMode = rendermode;
			m_canvas.pixelPerfect = pixelPerfect;
		}

		/// <summary>
		/// Visibility, interactability and IsPresent all follow the same flag and change before any
		/// event or hook, so handlers see the new state.
		/// </summary>
		protected virtual void SetViewState(bool enabled)
		{
			IsVisible = enabled;
			IsInteractable = enabled;
			IsPresent = enabled;

			if (enabled)
			{
				if (this.EViewControllerOpened != null)
					this.EViewControllerOpened( this);
				
				OnViewControllerOpened();
				return;
			}

            // On removal the hook runs before the event; otherwise the event runs first.
            if (RemoveInstanceAfterClose)
            {
                OnViewControllerClosed();

                if (this.EViewControllerClosed != null)
                    this.EViewControllerClosed(this);

                if (this.EViewControllerClosed != null)
                {
                    // GetInvocationList returns a copy, so removing handlers while looping is
                    // allowed; afterwards both events are null.
                    foreach (var del in this.EViewControllerClosed.GetInvocationList())
                    {
                        this.EViewControllerClosed -= del as Action<IViewController>;
                    }
                }
                if (this.EViewControllerOpened != null)
                {
                    foreach (var del in this.EViewControllerOpened.GetInvocationList())
                    {
                        this.EViewControllerOpened -= (Action<IViewController>)del;
                    }
                }
                // Unity destroys the object at the end of the frame, after the handlers above have
                // run.
                Destroy(gameObject);
            }
            else
            {
                if (this.EViewControllerClosed != null)
                {
                      this.EViewControllerClosed( this);
                }

                OnViewControllerClosed();
               
            }

			
		}

		protected virtual void OnViewControllerOpened()
		{}

		protected virtual void OnViewControllerClosed()
		{}

		protected virtual void SetViewSize(Vector2 size)
		{
			
			// Sets width and height in the current anchor space; (800, 600) gives an 800 by 600
			// rect.
			ParentUIElement.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
			ParentUIElement.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
			viewSize = size;
		}
		
		#endregion


		public event Action<IViewController> EViewControllerOpened;
		public event Action<IViewController> EViewControllerClosed;

		
        #region Animations
  
		protected void DefaultOpenAnimation()
		{
			DefaultOpenAnimation(null);
		}

		protected virtual void DefaultOpenAnimation(TweenCallback finishedCallback)
		{
			// KillAll(true) completes every running tween in the game, not only this view's, so
			// pending completion callbacks elsewhere, such as another view's close, fire
			// immediately.
			DOTween.KillAll(true);
			if (ParentUIElement.localScale != Vector3.zero) {
				ParentUIElement.localScale = Vector3.zero;
			}
			// Scales ParentUIElement from zero to one over 0.25 seconds.
			TweenerCore<Vector3,Vector3,VectorOptions> scaletween = DOTween.To(()=> ParentUIElement.localScale, (x)=> ParentUIElement.localScale = x, Vector3.one, 0.25f);


			if (finishedCallback != null)
				scaletween.OnComplete(finishedCallback);
		}

		protected void DefaultCloseAnimation()
		{
			DefaultCloseAnimation(null);
		}

		protected virtual void DefaultCloseAnimation(TweenCallback finishedCallback)
		{
			print("@DefaultCloseAnimation");

			// Completes all running tweens first, which also finishes a pending open animation on
			// this view.
			DOTween.KillAll(true);

			// Scales from the current scale to zero over 0.25 seconds; the caller's callback then
			// hides the canvas.
			TweenerCore<Vector3,Vector3,VectorOptions> scaletween = DOTween.To(()=> ParentUIElement.localScale, (x)=> ParentUIElement.localScale = x, Vector3.zero, 0.25f);

			if (finishedCallback != null)
				scaletween.OnComplete(finishedCallback);
		}
		#endregion
	}
}
