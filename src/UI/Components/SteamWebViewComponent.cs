/*
 * Shows a Steam HTML surface browser inside a UI window. Init registers Steamworks callbacks and
 * asks for a browser asynchronously. The handle arrives in OnBrowserReady and is used by every
 * later SteamHTMLSurface call. Layout and canvas callbacks keep viewRect, the screen-pixel
 * rectangle, matched to the RectTransform, and resizes are pushed to the browser. Page frames
 * arrive in OnNeedsPaint as BGRA pixels copied into a texture, which is revealed once a request
 * has finished and a frame exists. Pointer, wheel, arrow-key and navigation input become browser
 * mouse and scroll calls, while browser scroll callbacks drive the optional Unity scrollbars.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using BRINOLIO.Managers;
using Rewired;

namespace BRINOLIO.UI.Components
{
    using Input = UnityEngine.Input;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;

    /// <summary>
    /// Acts as both a layout controller and a canvas element, so layout passes resize the browser
    /// and canvas rebuilds reposition it; the pointer interfaces forward input only while the
    /// window is active.
    /// </summary>
    public class SteamWebViewComponent : ButtonComponent, ILayoutController, ICanvasElement, IPointerDownHandler, IPointerUpHandler, IScrollHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Gives both the size and the on-screen position of the browser view, and is what the
        /// transform property returns.
        /// </summary>
        public RectTransform rectTransform;
        /// <summary>
        /// Optional; each bar stays hidden until the browser reports a nonzero scroll range on its
        /// axis.
        /// </summary>
        public Scrollbar scrollVertical;
        public Scrollbar scrollHorizontal;
        /// <summary>
        /// Resolved into loader in OnInit; the linker is shown while a request loads and hidden
        /// when content is ready.
        /// </summary>
        public LinkerComponent loaderLinker;
        private ProgressComponent loader;
        /// <summary>
        /// Last painted page frame; null until the first paint and reset by Init and RemoveBrowser,
        /// which is how OnFinishedRequest tells whether a frame exists.
        /// </summary>
        private Texture2D texture;
        /// <summary>
        /// True only after SteamHTMLSurface.Init succeeded; it makes Init run once and is what
        /// IsValid returns.
        /// </summary>
        private bool inited = false;
        /// <summary>
        /// Cleared while a browser scroll callback writes the scrollbar value, so the resulting
        /// onValueChanged does not send the same scroll back to the browser.
        /// </summary>
        private bool scrollVerticalCallback = true;
        private bool scrollHorizontalCallback = true;
        /// <summary>
        /// Browser area in screen pixels: UpdateSize sets its size, UpdatePosition its origin, and
        /// OnMove uses it for hit testing and coordinate mapping.
        /// </summary>
        private Rect viewRect;
        /// <summary>
        /// Pointer position from the previous check; a mouse move is sent only when it changes.
        /// </summary>
        private Vector2 lastMousePos;
        /// <summary>
        /// Scroll range and offset as reported by the browser; a max of 0 means that axis cannot
        /// scroll.
        /// </summary>
        private uint verticalScrollMax;
        private uint veritcalScrollCurrent;
        private uint horizontalScrollMax;
        private uint horizontalScrollCurrent;
        /// <summary>
        /// Set when a request finishes and cleared when one starts, so OnNeedsPaint can reveal the
        /// image if the first frame arrives after the finish.
        /// </summary>
        private bool loaded = false;

        public void SetLayoutHorizontal()
        {
            this.UpdateSize();
        }

        public void SetLayoutVertical()
        {
            this.UpdateSize();
        }

        /// <summary>
        /// Hides Component.transform so ICanvasElement sees the assigned rectTransform.
        /// </summary>
        public Transform transform
        {
            get
            {
                return this.rectTransform;
            }
        }

        public void GraphicUpdateComplete()
        {
            this.UpdatePosition();
        }

        /// <summary>
        /// Relies on Unity's overloaded equality, under which a destroyed object compares equal to
        /// null.
        /// </summary>
        public bool IsDestroyed()
        {
            return this == null;
        }

        public void LayoutComplete()
        {
            this.UpdatePosition();
        }

        public void Rebuild(CanvasUpdate executing)
        {
            this.UpdatePosition();
        }
        
        /// <summary>
        /// Does nothing outside play mode. Converts the RectTransform size to screen pixels and
        /// compares it with viewRect; the browser is resized only on a change or when forced.
        /// </summary>
        public void UpdateSize(bool forced = false)
        {
            if (Application.isPlaying == false) return;

            {
                float targetWidth = this.rectTransform.rect.width;
                float targetHeight = this.rectTransform.rect.height;

                var screenTargetSize = WindowSystem.ConvertPointWindowToScreen(new Vector2(targetWidth, targetHeight), this);
    
                targetWidth = screenTargetSize.x;
                targetHeight = screenTargetSize.y;

                if (forced == true || this.viewRect.width != targetWidth || this.viewRect.height != targetHeight)
                {
                    // Width and height must be stored before UpdatePosition, which centres the
                    // rect using them.
                    this.viewRect = new Rect(this.viewRect.x, this.viewRect.y, targetWidth, targetHeight);
                    this.UpdatePosition();

                    // Each resize sends a zero size first, then the pixel size truncated to uint,
                    // so a width of 812.6 becomes 812.
                    Steamworks.SteamHTMLSurface.SetSize(this.browser, 0, 0);
                    Steamworks.SteamHTMLSurface.SetSize(this.browser, (uint)this.viewRect.width, (uint)this.viewRect.height);
                }
            }
        }

        /// <summary>
        /// Takes this RectTransform's bounds relative to the current layout root and converts their
        /// centre to screen pixels. viewRect is then placed so that centre sits in its middle,
        /// keeping its size: centre (960, 540) with size 800x600 gives origin (560, 240).
        /// </summary>
        public void UpdatePosition()
        {
            var worldBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(this.GetWindow<UnityEngine.UI.Windows.Types.LayoutWindowType>().GetCurrentLayout().GetLayoutInstance().root.rectTransform, this.rectTransform);

            var targetPosition = WindowSystem.ConvertPointWindowToUnityScreen(worldBounds.center, this);
            var screenTargetPosition = WindowSystem.ConvertPointWindowToScreen(targetPosition, this);

            this.viewRect = new Rect(screenTargetPosition.x - this.viewRect.width * 0.5f, screenTargetPosition.y - this.viewRect.height * 0.5f, this.viewRect.width, this.viewRect.height);
        }

        /// <summary>
        /// Once SteamHTMLSurface.Init succeeds, later calls return at once. If it fails, inited
        /// stays false, IsValid reports false and the next call runs the whole setup again. The raw
        /// image stays disabled until OnContentReady.
        /// </summary>
        public void Init(System.Action onReady)
        {
            if (this.inited == true) return;
            
            this.GetRawImageSource().enabled = false;

            this.callSetCursor = Steamworks.Callback<Steamworks.HTML_SetCursor_t>.Create(this.OnSetCursor);
            this.callNewWindow = Steamworks.Callback<Steamworks.HTML_NewWindow_t>.Create(this.OnNewWindow);
            this.callHorizontalScroll = Steamworks.Callback<Steamworks.HTML_HorizontalScroll_t>.Create(this.OnHorizontalScroll);
            this.callVerticalScroll = Steamworks.Callback<Steamworks.HTML_VerticalScroll_t>.Create(this.OnVerticalScroll);
            this.callCloseBrowser = Steamworks.Callback<Steamworks.HTML_CloseBrowser_t>.Create(this.OnCloseBrowser);
            this.callBrowserReadyResult = Steamworks.CallResult<Steamworks.HTML_BrowserReady_t>.Create(this.OnBrowserReady);
            this.callStartRequest = Steamworks.Callback<Steamworks.HTML_StartRequest_t>.Create(this.OnStartRequest);
            this.callFinishedRequest = Steamworks.Callback<Steamworks.HTML_FinishedRequest_t>.Create(this.OnFinishedRequest);
            this.callNeedsPaint = Steamworks.Callback<Steamworks.HTML_NeedsPaint_t>.Create(this.OnNeedsPaint);
            this.texture = null;

            this.inited = Steamworks.SteamHTMLSurface.Init();
            // Any earlier browser is removed before a new one is requested.
            this.RemoveBrowser();

            // Creation is asynchronous: the call result passes the handle to OnBrowserReady, which
            // then invokes onReady.
            var callHandle = Steamworks.SteamHTMLSurface.CreateBrowser("BRINOLIO", null);
            this.callBrowserReadyResult.Set(callHandle, null);
            
            // Removing before adding keeps a single listener, since Init and OnShowBegin both
            // register it.
            if (this.scrollVertical != null)
            {
                this.scrollVertical.gameObject.SetActive(false);
                this.scrollVertical.onValueChanged.RemoveListener(this.OnVerticalScrollChanged);
                this.scrollVertical.onValueChanged.AddListener(this.OnVerticalScrollChanged);
            }
            if (this.scrollHorizontal != null)
            {
                this.scrollHorizontal.gameObject.SetActive(false);
                this.scrollHorizontal.onValueChanged.RemoveListener(this.OnHorizontalScrollChanged);
                this.scrollHorizontal.onValueChanged.AddListener(this.OnHorizontalScrollChanged);
            }

            this.onReady = onReady;
        }

        /// <summary>
        /// Resolves the loader through its linker and hides it at once.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            if (this.loaderLinker != null) this.loaderLinker.Get(out this.loader);
            if (this.loader != null) this.loader.Hide(true);
        }

        /// <summary>
        /// Hides the loader immediately and re-registers the scrollbar listeners that OnHideEnd
        /// removed.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();
            
            if (this.loaderLinker != null) this.loaderLinker.Hide(UnityEngine.UI.Windows.AppearanceParameters.Default().ReplaceForced(true).ReplaceImmediately(true));

            if (this.scrollVertical != null)
            {
                this.scrollVertical.onValueChanged.RemoveListener(this.OnVerticalScrollChanged);
                this.scrollVertical.onValueChanged.AddListener(this.OnVerticalScrollChanged);
            }
            if (this.scrollHorizontal != null)
            {
                this.scrollHorizontal.onValueChanged.RemoveListener(this.OnHorizontalScrollChanged);
                this.scrollHorizontal.onValueChanged.AddListener(this.OnHorizontalScrollChanged);
            }
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (this.scrollVertical != null)
            {
                this.scrollVertical.onValueChanged.RemoveListener(this.OnVerticalScrollChanged);
            }
            if (this.scrollHorizontal != null)
            {
                this.scrollHorizontal.onValueChanged.RemoveListener(this.OnHorizontalScrollChanged);
            }
        }

        public override void OnWindowActive()
        {
            base.OnWindowActive();

            // isActive gates LateUpdate polling and every pointer handler.
            this.isActive = true;
        }

        public override void OnWindowInactive()
        {
            base.OnWindowInactive();

            this.isActive = false;
        }

        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            // Releases the browser handle when the component is torn down.
            this.RemoveBrowser();
        }

        public bool IsValid()
        {
            return this.inited;
        }

        /// <summary>
        /// Claims up/down only when a vertical scrollbar exists and the page can scroll vertically,
        /// and left/right likewise for the horizontal axis; any other side is not claimed.
        /// </summary>
        public override bool IsNavigationControlledSide(NavigationSide side)
        {
            if (this.scrollVertical != null && this.verticalScrollMax > 0)
            {
                if (side == NavigationSide.Down || side == NavigationSide.Up) return true;
            }
            if (this.scrollHorizontal != null && this.horizontalScrollMax > 0)
            {
                if (side == NavigationSide.Left || side == NavigationSide.Right) return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the scrollbar by a tenth of its range, clamped to [0,1], and the scrollbar's
        /// listener then sends the scroll. The vertical axis is inverted: with max 2000 and value
        /// 0.5, Down gives 0.4 and a page offset of 1200.
        /// </summary>
        public override void OnNavigate(NavigationSide side)
        {
            float delta = 0.1f;

            if (side == NavigationSide.Left || side == NavigationSide.Right)
            {
                if (this.scrollHorizontal != null)
                {
                    float value = this.scrollHorizontal.value;
                    if (side == NavigationSide.Left) value -= delta;
                    if (side == NavigationSide.Right) value += delta;

                    value = Mathf.Clamp01(value);
                    this.scrollHorizontal.value = value;
                }
            }

            if (side == NavigationSide.Up || side == NavigationSide.Down)
            {
                if (this.scrollVertical != null)
                {
                    float value = this.scrollVertical.value;
                    if (side == NavigationSide.Down) value -= delta;
                    if (side == NavigationSide.Up) value += delta;

                    value = Mathf.Clamp01(value);
                    this.scrollVertical.value = value;
                }
            }
        }

        private bool isActive = false;

        public void LateUpdate()
        {
            // Pointer movement and arrow keys are polled every frame, but only while the window is
            // active.
            if (this.isActive == false) return;

            this.OnMove();
            this.OnKey();
        }

        /// <summary>
        /// Each arrow key press moves the offset by 100, clamped to [0, max]. Because of the
        /// else-if chain, at most one key is handled per frame, with Down checked first.
        /// </summary>
        public void OnKey()
        {
            uint delta = 100;
            if (Input.GetKeyDown(KeyCode.DownArrow) == true)
            {
                this.veritcalScrollCurrent = System.Math.Min(this.veritcalScrollCurrent + delta, this.verticalScrollMax);
                Steamworks.SteamHTMLSurface.SetVerticalScroll(this.browser, this.veritcalScrollCurrent);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow) == true)
            {
                // Unsigned subtraction wraps on underflow, so a result larger than the start means
                // the offset would go below zero: 40 - 100 wraps and is clamped to 0.
                if (this.veritcalScrollCurrent - delta > this.veritcalScrollCurrent) this.veritcalScrollCurrent = 0;
                else this.veritcalScrollCurrent -= delta;
                Steamworks.SteamHTMLSurface.SetVerticalScroll(this.browser, this.veritcalScrollCurrent);
            }

            else if (Input.GetKeyDown(KeyCode.RightArrow) == true)
            {
                this.horizontalScrollCurrent = System.Math.Min(this.horizontalScrollCurrent + delta, this.horizontalScrollMax);
                Steamworks.SteamHTMLSurface.SetHorizontalScroll(this.browser, this.horizontalScrollCurrent);
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) == true)
            {
                if (this.horizontalScrollCurrent - delta > this.horizontalScrollCurrent) this.horizontalScrollCurrent = 0;
                else this.horizontalScrollCurrent -= delta;
                Steamworks.SteamHTMLSurface.SetHorizontalScroll(this.browser, this.horizontalScrollCurrent);
            }
        }

        /// <summary>
        /// Converts the pointer into browser coordinates relative to viewRect, with y flipped: yMin
        /// 100, height 400 and pointer y 450 give y = 400 - 350 = 50.
        /// </summary>
        public void OnMove()
        {
            var pos = WindowSystemInput.GetPointerPosition();
            if (pos != this.lastMousePos)
            {
                this.lastMousePos = pos;

                var rect = this.viewRect;

                var x = (int)((pos.x - rect.xMin));
                var y = (int)((rect.height - (pos.y - rect.yMin)));

                if (this.pointerDown == true)
                {
                    // pointer down events can go out of region
                    Steamworks.SteamHTMLSurface.MouseMove(this.browser, x, y);
                } else if (pos.x >= rect.xMin && pos.x <= rect.xMax && pos.y >= rect.yMin && pos.y <= rect.yMax)
                {
                    Steamworks.SteamHTMLSurface.MouseMove(this.browser, x, y);
                }
            }
        }

        /// <summary>
        /// True between OnBeginDrag and OnEndDrag.
        /// </summary>
        private bool pointerDown;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (this.isActive == false) return;

            // Unity's button enum is cast by its numeric value to Steam's mouse button enum.
            Steamworks.SteamHTMLSurface.MouseDown(this.browser, (Steamworks.EHTMLMouseButton)eventData.button);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (this.isActive == false) return;

            Steamworks.SteamHTMLSurface.MouseUp(this.browser, (Steamworks.EHTMLMouseButton)eventData.button);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (this.isActive == false) return;

            // Marks a drag so that OnMove keeps forwarding movement outside viewRect.
            this.pointerDown = true;
            Steamworks.SteamHTMLSurface.MouseDown(this.browser, (Steamworks.EHTMLMouseButton)eventData.button);
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.isActive == false) return;

            Steamworks.SteamHTMLSurface.MouseUp(this.browser, (Steamworks.EHTMLMouseButton)eventData.button);
            this.pointerDown = false;
        }

        public void OnScroll(PointerEventData eventData)
        {
            if (this.isActive == false) return;
            
            // The wheel delta is scaled by the window system's scroll sensitivity and truncated: a
            // delta of 1.5 with sensitivity 20 sends 30.
            Steamworks.SteamHTMLSurface.MouseWheel(this.browser, (int)(eventData.scrollDelta.y * UnityEngine.UI.Windows.WindowSystemInput.GetScrollSensitivity()));
        }
        
        /// <summary>
        /// Set after a new-window request has been opened outside the game; the next start request
        /// is refused and the flag is cleared.
        /// </summary>
        private bool dropNextRequest;
        /// <summary>
        /// Invalid until OnBrowserReady; RemoveBrowser and OnCloseBrowser set it back to Invalid.
        /// </summary>
        private Steamworks.HHTMLBrowser browser = Steamworks.HHTMLBrowser.Invalid;

        #region Steam
        protected Steamworks.Callback<Steamworks.HTML_NeedsPaint_t> callNeedsPaint;
        protected Steamworks.Callback<Steamworks.HTML_StartRequest_t> callStartRequest;
        protected Steamworks.Callback<Steamworks.HTML_CloseBrowser_t> callCloseBrowser;
        protected Steamworks.Callback<Steamworks.HTML_URLChanged_t> callURLChanged;
        protected Steamworks.Callback<Steamworks.HTML_FinishedRequest_t> callFinishedRequest;
        protected Steamworks.Callback<Steamworks.HTML_OpenLinkInNewTab_t> callOpenLinkInNewTab;
        protected Steamworks.Callback<Steamworks.HTML_ChangedTitle_t> callChangedTitle;
        protected Steamworks.Callback<Steamworks.HTML_SearchResults_t> callSearchResults;
        protected Steamworks.Callback<Steamworks.HTML_CanGoBackAndForward_t> callCanGoBackAndForward;
        protected Steamworks.Callback<Steamworks.HTML_HorizontalScroll_t> callHorizontalScroll;
        protected Steamworks.Callback<Steamworks.HTML_VerticalScroll_t> callVerticalScroll;
        protected Steamworks.Callback<Steamworks.HTML_LinkAtPosition_t> callLinkAtPosition;
        protected Steamworks.Callback<Steamworks.HTML_JSAlert_t> callJSAlert;
        protected Steamworks.Callback<Steamworks.HTML_JSConfirm_t> callJSConfirm;
        protected Steamworks.Callback<Steamworks.HTML_FileOpenDialog_t> callFileOpenDialog;
        protected Steamworks.Callback<Steamworks.HTML_NewWindow_t> callNewWindow;
        protected Steamworks.Callback<Steamworks.HTML_SetCursor_t> callSetCursor;
        protected Steamworks.Callback<Steamworks.HTML_StatusText_t> callStatusText;
        protected Steamworks.Callback<Steamworks.HTML_ShowToolTip_t> callShowToolTip;
        protected Steamworks.Callback<Steamworks.HTML_UpdateToolTip_t> callUpdateToolTip;
        protected Steamworks.Callback<Steamworks.HTML_HideToolTip_t> callHideToolTip;

        private Steamworks.CallResult<Steamworks.HTML_BrowserReady_t> callBrowserReadyResult;
        private System.Action onReady;

        private void OnBrowserReady(Steamworks.HTML_BrowserReady_t pCallback, bool bIOFailure)
        {
            // The handle is stored whatever bIOFailure reports, and the Init callback is then
            // invoked.
            this.browser = pCallback.unBrowserHandle;

            Debug.LogWarning("OnBrowserReady: " + pCallback.unBrowserHandle + " :: " + bIOFailure);

            if (this.onReady != null) this.onReady();
        }

        /// <summary>
        /// Removes the browser only if the handle is valid, but always drops the texture so that
        /// the next paint builds a new one.
        /// </summary>
        private void RemoveBrowser()
        {
            if (this.browser != Steamworks.HHTMLBrowser.Invalid)
            {
                Steamworks.SteamHTMLSurface.RemoveBrowser(this.browser);
                this.browser = Steamworks.HHTMLBrowser.Invalid;
            }
            this.texture = null;
        }
        
        public void LoadURL(string url)
        {
            // Does nothing until AuthManager<SteamManager> reports that it is initialised.
            if (AuthManager<SteamManager>.initialized == false) return;

            Debug.LogWarning("Load: " + url);
            Steamworks.SteamHTMLSurface.LoadURL(this.browser, "http://google.com/", null);
            Steamworks.SteamHTMLSurface.LoadURL(this.browser, url, null);
        }

        /// <summary>
        /// Ignored while dropNextRequest is already set. Otherwise stops the current load, opens
        /// the URL with Application.OpenURL and sets the flag so OnStartRequest refuses the next
        /// request.
        /// </summary>
        private void OnNewWindow(Steamworks.HTML_NewWindow_t pCallback)
        {
            Debug.LogWarning("OnNewWindow");
            if (this.dropNextRequest == false)
            {
                Steamworks.SteamHTMLSurface.StopLoad(this.browser);
                Application.OpenURL(pCallback.pchURL);
                this.dropNextRequest = true;
            }
        }

        private void OnSetCursor(Steamworks.HTML_SetCursor_t pCallback)
        {
            // Cursor code 20 turns the forced selectable cursor on; every other code turns it off.
            if (pCallback.eMouseCursor == 20)
            {
                CursorsManager.ForceSelectable(true);
            } else
            {
                CursorsManager.ForceSelectable(false);
            }
        }

        /// <summary>
        /// Maps the scrollbar value to pixels: max 1000 and value 0.3 give 300.
        /// </summary>
        private void OnHorizontalScrollChanged(float value)
        {
            if (this.scrollHorizontalCallback == false) return;

            uint scroll = (uint)((float)this.horizontalScrollMax * value);
            Steamworks.SteamHTMLSurface.SetHorizontalScroll(this.browser, scroll);
        }

        /// <summary>
        /// Caches range and offset for OnKey, then copies them onto the scrollbar with the echo
        /// flag cleared. The bar is shown only when max is above zero, which also keeps the
        /// division from dividing by zero.
        /// </summary>
        private void OnHorizontalScroll(Steamworks.HTML_HorizontalScroll_t pCallback)
        {
            this.horizontalScrollMax = pCallback.unScrollMax;
            this.horizontalScrollCurrent = pCallback.unScrollCurrent;

            if (this.scrollHorizontal != null)
            {
                this.scrollHorizontalCallback = false;
                
                if (this.horizontalScrollMax > 0)
                {
                    this.scrollHorizontal.value = (float)this.horizontalScrollCurrent / this.horizontalScrollMax;
                    this.scrollHorizontal.gameObject.SetActive(true);
                }
                else
                {
                    this.scrollHorizontal.gameObject.SetActive(false);
                }
                
                this.scrollHorizontalCallback = true;
            }
        }

        /// <summary>
        /// Inverted mapping where value 1 is offset 0: max 1000 and value 0.25 give 750.
        /// </summary>
        private void OnVerticalScrollChanged(float value)
        {
            if (this.scrollVerticalCallback == false) return;

            uint scroll = (uint)((float)this.verticalScrollMax * (1f - value));
            Steamworks.SteamHTMLSurface.SetVerticalScroll(this.browser, scroll);
        }

        /// <summary>
        /// Same flow as the horizontal handler, except the scrollbar value is stored as 1 -
        /// current/max.
        /// </summary>
        private void OnVerticalScroll(Steamworks.HTML_VerticalScroll_t pCallback)
        {
            this.verticalScrollMax = pCallback.unScrollMax;
            this.veritcalScrollCurrent = pCallback.unScrollCurrent;

            if (this.scrollVertical != null)
            {
                this.scrollVerticalCallback = false;

                if (this.verticalScrollMax > 0)
                {
                    this.scrollVertical.value = 1f - (float)this.veritcalScrollCurrent / this.verticalScrollMax;
                    this.scrollVertical.gameObject.SetActive(true);
                }
                else
                {
                    this.scrollVertical.gameObject.SetActive(false);
                }
                
                this.scrollVerticalCallback = true;
            }
        }

        private void OnNeedsPaint(Steamworks.HTML_NeedsPaint_t pCallback)
        {
            // Each pixel takes 4 bytes, so an 800x600 frame copies 1,920,000 bytes. The texture is
            // rebuilt only when the dimensions change, and an empty frame forces UpdateSize
            // instead.
            int size = (int)(pCallback.unWide * pCallback.unTall) * 4;

            byte[] arr = new byte[size];

            Marshal.Copy(pCallback.pBGRA, arr, 0, size);

            if (size > 0)
            {
                if (this.texture == null || this.texture.width != (int)pCallback.unWide || this.texture.height != (int)pCallback.unTall) this.texture = new Texture2D((int)pCallback.unWide, (int)pCallback.unTall, TextureFormat.BGRA32, false, true);
                this.texture.LoadRawTextureData(arr);
                this.texture.Apply();

                this.SetImage(this.texture, hardReset: true);

                // A request that finished before any frame existed is revealed here, on the first
                // frame.
                if (this.loaded == true && this.GetRawImageSource().enabled == false)
                {
                    this.OnContentReady();
                }
            }
            else
            {
                this.UpdateSize(true);
            }
        }

        /// <summary>
        /// Either refuses the request flagged by OnNewWindow or starts a normal load: loaded is
        /// cleared, the loader shown, the image hidden and the request allowed.
        /// </summary>
        private void OnStartRequest(Steamworks.HTML_StartRequest_t pCallback)
        {
            Debug.LogWarning("OnStartRequest: " + this.dropNextRequest);

            if (this.dropNextRequest == true)
            {
                Steamworks.SteamHTMLSurface.AllowStartRequest(pCallback.unBrowserHandle, false);
                this.dropNextRequest = false;
            } else
            {
                this.loaded = false;
                if (this.loaderLinker != null) this.loaderLinker.Show(UnityEngine.UI.Windows.AppearanceParameters.Default().ReplaceForced(true));
                this.GetRawImageSource().enabled = false;
                Steamworks.SteamHTMLSurface.AllowStartRequest(pCallback.unBrowserHandle, true);
            }
        }

        /// <summary>
        /// If a frame has already been painted, the content is revealed now. Otherwise a forced
        /// resize runs, and OnNeedsPaint reveals the first frame because loaded is now set.
        /// </summary>
        private void OnFinishedRequest(Steamworks.HTML_FinishedRequest_t pCallback)
        {
            this.loaded = true;

            Debug.LogWarning("OnFinishedRequest: " + this.texture);
            
            if (this.texture != null)
            {
                this.OnContentReady();
            }
            else
            {
                this.UpdateSize(true);
            }
        }

        /// <summary>
        /// Hides scrollbars for axes with no range, hides the loader, enables the raw image and
        /// assigns the latest texture again.
        /// </summary>
        private void OnContentReady()
        {
            if (this.scrollVertical != null && this.verticalScrollMax == 0)
            {
                this.scrollVertical.gameObject.SetActive(false);
            }
            if (this.scrollHorizontal != null && this.horizontalScrollMax == 0)
            {
                this.scrollHorizontal.gameObject.SetActive(false);
            }
            
            if (this.loaderLinker != null) this.loaderLinker.Hide(UnityEngine.UI.Windows.AppearanceParameters.Default().ReplaceForced(true));
            this.GetRawImageSource().enabled = true;
            this.ResetImage();
            this.SetImage(this.texture);
        }

        private void OnCloseBrowser(Steamworks.HTML_CloseBrowser_t pCallback)
        {
            // Clearing the handle stops RemoveBrowser from removing a browser that is already
            // closed.
            this.browser = Steamworks.HHTMLBrowser.Invalid;
        }
        #endregion
    }
}
