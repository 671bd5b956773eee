/*
 * COM interop declarations for the events of an ImageViewer ActiveX control. The hidden
 * _DImageViewerEvents_Event interface exposes the source interface's five mouse events as .NET
 * events, and its ComEventInterface attribute tells the runtime to use
 * _DImageViewerEvents_EventProvider for them, whose accessors forward to the provider's add_ and
 * remove_ methods. ImageViewer joins the dispatch interface with the events and names
 * ImageViewerClass as its coclass, so "new ImageViewer()" creates an ImageViewerClass.
 * ImageViewerClass declares the same five events as extern, with no bodies.
 */
namespace SCRIBBLELib {
    
    
    /// <summary>
    ///_DImageViewerEvents_Event: the .NET events of the control's source interface
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterface(typeof(_DImageViewerEvents), typeof(_DImageViewerEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface _DImageViewerEvents_Event {
        
        /// <summary>
        /// Each event's delegate type matches one method of the source interface; these five names
        /// appear in all three types in this namespace and must stay in step.
        /// </summary>
        event _DImageViewerEvents_ClickEventHandler Click;
        
        event _DImageViewerEvents_DblClickEventHandler DblClick;
        
        event _DImageViewerEvents_MouseMoveEventHandler MouseMove;
        
        event _DImageViewerEvents_MouseDownEventHandler MouseDown;
        
        event _DImageViewerEvents_MouseUpEventHandler MouseUp;
    }
    
    /// <summary>
    ///ImageViewer: the coclass interface of the control
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("C9460281-3EED-11D0-A647-00A0C91EF7B9")]
    [System.Runtime.InteropServices.CoClass(typeof(ImageViewerClass))]
    public interface ImageViewer : _DImageViewer, _DImageViewerEvents_Event {
    }
    
    /// <summary>
    ///The events of the proxy, each accessor handing on to its add_ / remove_ method
    /// </summary>
    internal sealed partial class _DImageViewerEvents_EventProvider {
        
        /// <summary>
        /// Explicit implementations, so these events are reached only through a
        /// _DImageViewerEvents_Event reference; subscribing calls add_Click and unsubscribing calls
        /// remove_Click, and the other four events follow the same pattern.
        /// </summary>
        event _DImageViewerEvents_ClickEventHandler _DImageViewerEvents_Event.Click {
            add {
                this.add_Click(value);
            }
            remove {
                this.remove_Click(value);
            }
        }
        
        event _DImageViewerEvents_DblClickEventHandler _DImageViewerEvents_Event.DblClick {
            add {
                this.add_DblClick(value);
            }
            remove {
                this.remove_DblClick(value);
            }
        }
        
        event _DImageViewerEvents_MouseMoveEventHandler _DImageViewerEvents_Event.MouseMove {
            add {
                this.add_MouseMove(value);
            }
            remove {
                this.remove_MouseMove(value);
            }
        }
        
        event _DImageViewerEvents_MouseDownEventHandler _DImageViewerEvents_Event.MouseDown {
            add {
                this.add_MouseDown(value);
            }
            remove {
                this.remove_MouseDown(value);
            }
        }
        
        event _DImageViewerEvents_MouseUpEventHandler _DImageViewerEvents_Event.MouseUp {
            add {
                this.add_MouseUp(value);
            }
            remove {
                this.remove_MouseUp(value);
            }
        }
    }
    
    /// <summary>
    ///The events of the coclass, bound by the runtime like its methods
    /// </summary>
    public partial class ImageViewerClass {
        
        /// <summary>
        /// Virtual and extern with no accessor bodies, so there is no code here to change.
        /// </summary>
        public virtual extern event _DImageViewerEvents_ClickEventHandler Click;
        
        public virtual extern event _DImageViewerEvents_DblClickEventHandler DblClick;
        
        public virtual extern event _DImageViewerEvents_MouseMoveEventHandler MouseMove;
        
        public virtual extern event _DImageViewerEvents_MouseDownEventHandler MouseDown;
        
        public virtual extern event _DImageViewerEvents_MouseUpEventHandler MouseUp;
    }
}
