/*
 * Opens two follow-up windows from a HUD screen: a PopupMenuScreen and an AreYouSureScreen, which
 * can take header, text and yes/no localization keys. Each public Flow method is a thin wrapper.
 * It fixes a combination of hide, wait-for-hide and, for the popup menu only, async flags, then
 * forwards to one of two private INTERNAL_ methods. Where arguments exist, the wrapper packs them
 * into a callback that calls the window's OnParametersPass. The popup menu path hands everything
 * to WindowSystemFlow.DoFlow with fixed ids. The AreYouSure path fetches an attach item from
 * FlowSystem, shows the window, reports the transition and hides this screen in an order set by
 * the flags. A caller's onFunctionEnds receives a FlowFunctionAreYouSureFunctionRoutes built from
 * the shown window and the index it reports.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.UI.Functions;
using BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure;

namespace BRINOLIO.UI.Gameplay.HUD
{
    /// <summary>
    /// All behaviour lives in the two private INTERNAL_ methods; every public method is virtual, so
    /// a derived screen can override a single route without touching the shared logic.
    /// </summary>
    public class HUDScreenBase : GameplayContainer
    {
        /// <summary>
        /// Passes (false, false, false) and no parameter callback, so OnParametersPass is never
        /// called on the popup from this route.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowPopupMenu()
        {
            return this.INTERNAL_FlowPopupMenu(false, false, false);
        }
    
        /// <summary>
        /// Same as FlowPopupMenu but with hide set, while hideWait and async stay false.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowHidePopupMenu()
        {
            return this.INTERNAL_FlowPopupMenu(true, false, false);
        }
    
        /// <summary>
        /// Sets both hide and hideWait; async stays false, so this differs from
        /// FlowAsyncWaitHidePopupMenu only in the last flag.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowWaitHidePopupMenu()
        {
            return this.INTERNAL_FlowPopupMenu(true, true, false);
        }
    
        /// <summary>
        /// The async routes differ from their plain counterparts only in the third flag; the
        /// AreYouSure routes further down have no async form at all.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncPopupMenu()
        {
            return this.INTERNAL_FlowPopupMenu(false, false, true);
        }
    
        /// <summary>
        /// Flags (true, false, true): hide and async without waiting.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncHidePopupMenu()
        {
            return this.INTERNAL_FlowPopupMenu(true, false, true);
        }
    
        /// <summary>
        /// All three flags set; the only parameterless route with every option on.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncWaitHidePopupMenu()
        {
            return this.INTERNAL_FlowPopupMenu(true, true, true);
        }
    
        /// <summary>
        /// Single point for all popup menu routes; the three flags map one-to-one onto the public
        /// names, e.g. FlowAsyncHidePopupMenu passes (true, false, true). onParametersPassCall
        /// carries the captured variant and pauseBattle into the new window, and onInstance is
        /// passed through untouched. Both default to null for the parameterless routes.
        /// </summary>
        private BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen INTERNAL_FlowPopupMenu(bool hide, bool hideWait, bool async, System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onParametersPassCall = null, System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance = null)
        {
            // The two integers are fixed flow ids for this screen-to-popup link. The argument
            // order here differs from this method's parameter order, because async moves to the
            // end after the two callbacks, so keep the two in step when editing.
            return WindowSystemFlow.DoFlow<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen>(this, 33, 92, hide, hideWait, onParametersPassCall, onInstance, async);
        }
    
        /// <summary>
        /// Does not apply variant and pauseBattle directly: it wraps them in a lambda that only
        /// runs when DoFlow invokes it with the new window.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowPopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(false, false, false, (w) =>
            {
            
                // Runs against the popup window w, not this HUD screen; variant and pauseBattle
                // are the values captured at the time of this call.
                w.OnParametersPass(variant, pauseBattle);
            
            });
        }
    
        /// <summary>
        /// Same as the overload above plus onInstance, which reaches DoFlow as its own argument
        /// next to the parameter lambda; this class never merges the two callbacks.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowPopupMenu(System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance, BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(false, false, false, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            }, onInstance);
        }
    
        /// <summary>
        /// Hide route with parameters: flags (true, false, false) plus the captured variant and
        /// pauseBattle.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowHidePopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, false, false, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            });
        }
    
        /// <summary>
        /// Hide route with parameters and an onInstance callback forwarded unchanged.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowHidePopupMenu(System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance, BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, false, false, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            }, onInstance);
        }
    
        /// <summary>
        /// Flags (true, true, false): hide and wait, not async, with the same parameter lambda as
        /// the other overloads.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowWaitHidePopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, true, false, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            });
        }
    
        /// <summary>
        /// Wait-hide route taking onInstance as well as the parameters; only the flags separate it
        /// from the other onInstance overloads.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowWaitHidePopupMenu(System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance, BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, true, false, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            }, onInstance);
        }
    
        /// <summary>
        /// Async show with parameters; hide and hideWait stay false.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncPopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(false, false, true, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            });
        }
    
        /// <summary>
        /// Async show with parameters and onInstance.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncPopupMenu(System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance, BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(false, false, true, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            }, onInstance);
        }
    
        /// <summary>
        /// Async hide with parameters: flags (true, false, true).
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncHidePopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, false, true, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            });
        }
    
        /// <summary>
        /// Async hide with parameters and onInstance.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncHidePopupMenu(System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance, BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, false, true, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            }, onInstance);
        }
    
        /// <summary>
        /// Every flag set plus parameters; the full-option route without onInstance.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncWaitHidePopupMenu(BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, true, true, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            });
        }
    
        /// <summary>
        /// Every flag set, parameters and onInstance; the most complete popup menu overload.
        /// </summary>
        public virtual BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen FlowAsyncWaitHidePopupMenu(System.Action<BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen> onInstance, BRINOLIO.UI.Menu.PopupMenu.PopupMenuScreen.Variant variant, bool pauseBattle)
        {
            return this.INTERNAL_FlowPopupMenu(true, true, true, (w) =>
            {
            
                w.OnParametersPass(variant, pauseBattle);
            
            }, onInstance);
        }
    
    /// <summary>
    /// The AreYouSure routes take no async flag. Their three names choose (hide, hideWait) as
    /// (false, false), (true, false) or (true, true), and onFunctionEnds receives a routes object
    /// for each index the window reports.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds);
    }
    
    /// <summary>
    /// Hide route: this screen is hidden after the AreYouSure window is shown, not before.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds);
    }
    
    /// <summary>
    /// Wait-hide route: the window is shown only from inside this screen's Hide callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds);
    }
    
    /// <summary>
    /// Overloads without onFunctionEnds pass null. No function callback is registered on the shown
    /// window, so the caller gets the returned window only and no routes object.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction()
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null);
    }
    
    /// <summary>
    /// Hide without a result callback and without parameters.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction()
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null);
    }
    
    /// <summary>
    /// Wait-hide without a result callback; the returned window follows the deferred rule in
    /// INTERNAL_FlowFunctionAreYouSureFunction.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction()
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null);
    }
    
        
        /// <summary>
        /// Shows AreYouSureScreen and orders three steps: Show, OnDoTransition and, when hide is
        /// set, this screen's Hide. With hide and hideWait both true, Show and OnDoTransition move
        /// inside the callback given to Hide. Otherwise Show and OnDoTransition run now and Hide
        /// follows. onParametersPassCall goes to Show as its third argument so the window receives
        /// its localization keys.
        /// </summary>
        private AreYouSureScreen INTERNAL_FlowFunctionAreYouSureFunction(bool hide, bool hideWait, System.Action<HUDScreenBase.FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, System.Action<AreYouSureScreen> onParametersPassCall = null)
        {

            // Captured by the closures below. In the hide-and-wait branch it is assigned inside
            // the Hide callback, so the value returned at the end is null unless Hide has already
            // invoked that callback by the time it returns.
            AreYouSureScreen newWindow = null;
            
            // Gets transition flow item
            var lastItem = UnityEngine.UI.Windows.Plugins.Flow.FlowSystem.GetAttachItem(33, 66);
            
            // Only hide and hideWait together defer the show; hide alone takes the else branch and
            // hides afterwards. lastItem, fetched above with fixed ids, goes to Show and Hide, and
            // its index goes to OnDoTransition.
            if (hide == true && hideWait == true)
            {
                
                // Hide sceen with delayed function call
                this.Hide(() =>
                {
                
                    // A null onFunctionEnds skips the callback registration entirely, and Show
                    // receives null instead of a setup lambda.
                    if (onFunctionEnds != null)
                        newWindow = UnityEngine.UI.Windows.WindowSystem.Show<AreYouSureScreen>((w) =>
                        {
                            
                            // Registers on the window w given to the setup lambda, so every index
                            // reported through this callback is tied to that same window.
                            UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) =>
                            {
                                // A new routes object is built per invocation. For example, an
                                // index of 1 reported by w arrives as new
                                // FlowFunctionAreYouSureFunctionRoutes(w, 1).
                                onFunctionEnds.Invoke(new FlowFunctionAreYouSureFunctionRoutes(w, index));
                            });
                        }, lastItem, onParametersPassCall);
                    else newWindow = UnityEngine.UI.Windows.WindowSystem.Show<AreYouSureScreen>(null, lastItem, onParametersPassCall);
                    
                    // Runs after Show inside the callback, so the transition is reported only once
                    // the window has been requested; hide is true on this path.
                    UnityEngine.UI.Windows.WindowSystem.OnDoTransition(lastItem.index, 33, 66, hide);
                    
                }, lastItem);
                
                
            }
            else
            {
                
                // Call function now
                if (onFunctionEnds != null)
                    newWindow = UnityEngine.UI.Windows.WindowSystem.Show<AreYouSureScreen>((w) =>
                    {
                        
                        // Same registration as in the deferred branch, but made right away because
                        // Show is not waiting on Hide.
                        UnityEngine.UI.Windows.WindowSystem.RegisterFunctionCallback(w, (index) =>
                        {
                            // Each reported index produces its own routes object wrapping w; the
                            // caller's callback can run more than once if the window reports more
                            // than once.
                            onFunctionEnds.Invoke(new FlowFunctionAreYouSureFunctionRoutes(w, index));
                        });
                        
                    }, lastItem, onParametersPassCall);
                else newWindow = UnityEngine.UI.Windows.WindowSystem.Show<AreYouSureScreen>(null, lastItem, onParametersPassCall);
                
                // Same order as the deferred branch, Show then the transition report; here hide
                // can be false or true and is passed through as given.
                UnityEngine.UI.Windows.WindowSystem.OnDoTransition(lastItem.index, 33, 66, hide);
                
                // With hide but not hideWait, this screen is hidden after the new window is shown
                // and the transition reported. With hide false, this screen is not hidden here.
                if (hide == true)
                {
                    
                    // Hide screen
                    this.Hide(lastItem);
                    
                }
                
            }
            
            // In the immediate branch this is the window Show returned; in the deferred branch see
            // the note where newWindow is declared.
            return newWindow;
        }
    


    /// <summary>
    /// Text-only form: the key reaches the window through the parameter callback, which INTERNAL
    /// passes to Show together with lastItem.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) =>
        {
        
            // Calls the one-argument OnParametersPass on the AreYouSureScreen instance, not on
            // this HUD screen.
            w.OnParametersPass(text);
        
        });
    }
    
    /// <summary>
    /// Hide variant of the text-only form; the parameter lambda is the same, only the flags change.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(text);
        
        });
    }
    
    /// <summary>
    /// Wait-hide text-only form: both Show and the parameter callback wait until Hide invokes its
    /// callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(text);
        
        });
    }
    
    /// <summary>
    /// Text-only form with no result callback, so no routes object is ever produced.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) =>
        {
        
            w.OnParametersPass(text);
        
        });
    }
    
    /// <summary>
    /// Hide without a result callback; the text still reaches the window.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) =>
        {
        
            w.OnParametersPass(text);
        
        });
    }
    
    /// <summary>
    /// Wait-hide without a result callback; the returned value follows the deferred rule noted at
    /// newWindow.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) =>
        {
        
            w.OnParametersPass(text);
        
        });
    }
    
    /// <summary>
    /// Adds keys for the two answer labels; text, yes and no reach the window's three-argument
    /// OnParametersPass in that order.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Hide variant with text, yes and no; the parameter order is unchanged.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Wait-hide variant with text, yes and no; the window is shown only from inside Hide's
    /// callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Text, yes and no without a result callback.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) =>
        {
        
            w.OnParametersPass(text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Hide variant with text, yes and no, no result callback.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) =>
        {
        
            w.OnParametersPass(text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Wait-hide variant with text, yes and no, no result callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) =>
        {
        
            w.OnParametersPass(text, yes, no);
        
        });
    }
    
    /// <summary>
    /// The two keys are header then text, not text then yes; the (header, text) order is what
    /// reaches the window's two-argument OnParametersPass.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(header, text);
        
        });
    }
    
    /// <summary>
    /// Hide variant with header and text.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(header, text);
        
        });
    }
    
    /// <summary>
    /// Wait-hide variant with header and text and a result callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(header, text);
        
        });
    }
    
    /// <summary>
    /// Header and text only; no result callback, so the caller sees just the returned window.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) =>
        {
        
            w.OnParametersPass(header, text);
        
        });
    }
    
    /// <summary>
    /// Hide variant with header and text, no callback.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) =>
        {
        
            w.OnParametersPass(header, text);
        
        });
    }
    
    /// <summary>
    /// Wait-hide variant with header and text, no callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) =>
        {
        
            w.OnParametersPass(header, text);
        
        });
    }
    
    /// <summary>
    /// Full form with header, text, yes and no, forwarded in that order. With onFunctionEnds
    /// non-null it also yields a routes object for each reported index.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(header, text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Hide variant of the full form; the new window is shown before this screen is hidden.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(header, text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Wait-hide variant of the full form; Show and the parameter callback run inside Hide's
    /// callback.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(System.Action<FlowFunctionAreYouSureFunctionRoutes> onFunctionEnds, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, onFunctionEnds, (w) =>
        {
        
            w.OnParametersPass(header, text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Full key set without a result callback.
    /// </summary>
    public virtual AreYouSureScreen FlowFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(false, false, null, (w) =>
        {
        
            w.OnParametersPass(header, text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Full key set, hide, no callback.
    /// </summary>
    public virtual AreYouSureScreen FlowHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, false, null, (w) =>
        {
        
            w.OnParametersPass(header, text, yes, no);
        
        });
    }
    
    /// <summary>
    /// Last combination: hide with wait, no callback and all four keys. The returned window follows
    /// the deferred rule described at newWindow.
    /// </summary>
    public virtual AreYouSureScreen FlowWaitHideFunctionAreYouSureFunction(UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey header, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey text, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey yes, UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey no)
    {
        return this.INTERNAL_FlowFunctionAreYouSureFunction(true, true, null, (w) =>
        {
        
            w.OnParametersPass(header, text, yes, no);
        
        });
    }
    
    
    
        
            /// <summary>
            /// Route object handed to onFunctionEnds. It adds no members of its own and relies on
            /// WindowRoutes for the window and index it carries.
            /// </summary>
            public class FlowFunctionAreYouSureFunctionRoutes : UnityEngine.UI.Windows.WindowRoutes
            {

                /// <summary>
                /// Accepts any IFunctionIteration. In this class it is built from the
                /// AreYouSureScreen given to Show's setup lambda and the index passed to the
                /// registered function callback.
                /// </summary>
                public FlowFunctionAreYouSureFunctionRoutes(IFunctionIteration window, int index) : base(window, index)
                {
                }
                
            }
        
    }
}
