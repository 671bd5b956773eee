/*
 * Wraps an image viewer control in a Windows Forms control and relays the control's events to
 * wrapper subscribers. The constructor creates the inner control, docks it as the wrapper's only
 * child and registers a sink object with it through Advise. When the control fires an event, the
 * sink builds an argument object and calls one of the wrapper's internal Raise methods, which
 * invokes the matching public event if anyone subscribed. Properties and page methods pass
 * straight through to the inner control.
 */
namespace AxSCRIBBLELib
{
    using System;

    /// <summary>
    /// The ActiveX control calls into this sink through the _DImageViewerEvents COM interface;
    /// ClassInterfaceType.None keeps COM from generating a class interface, so only that source
    /// interface is exposed.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxImageViewerEventMulticaster : SCRIBBLELib._DImageViewerEvents
    {
        /// <summary>
        /// Set once in the constructor; every forwarding method dereferences it, so a null parent
        /// would throw NullReferenceException on the first event.
        /// </summary>
        AxImageViewer parent;
        /// <summary>
        /// Every event is forwarded with the parent as sender, so form handlers see the
        /// AxImageViewer wrapper rather than this sink.
        /// </summary>
        public AxImageViewerEventMulticaster(AxImageViewer parent)
        {
            this.parent = parent;
        }
        public virtual void Click()
        {
            // A fresh, empty EventArgs; the click carries no data.
            EventArgs e = new EventArgs();
            parent.RaiseOnClickEvent(parent, e);
        } 
        public virtual void DblClick()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnDblClick(parent, e);
        }
        public virtual void MouseMove(short button, short shift, int x, int y)
        {
            // Button, shift-key state and x, y are passed through unchanged from the control.
            _DImageViewerEvents_MouseMoveEvent e = new _DImageViewerEvents_MouseMoveEvent(button, shift, x, y);
            parent.RaiseOnMouseMoveEvent(parent, e);
        }
        public virtual void MouseDown(short button, short shift, int x, int y)
        {
            _DImageViewerEvents_MouseDownEvent e = new _DImageViewerEvents_MouseDownEvent(button, shift, x, y);
            parent.RaiseOnMouseDownEvent(parent, e);
        }
        /// <summary>
        /// Same pass-through as MouseMove, ending in MouseUpEvent on the wrapper.
        /// </summary>
        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            _DImageViewerEvents_MouseUpEvent e = new _DImageViewerEvents_MouseUpEvent(button, shift, x, y);
            parent.RaiseOnMouseUpEvent(parent, e);
        }

    }


    /// <summary>
    /// Windows Forms wrapper of the image viewer control. ActiveX can't be hosted here (no AxHost under
    /// Mono), so the wrapper is a plain Control holding the control as its ocx, filling the wrapper.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public class AxImageViewer : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Created in the constructor and never replaced; every property and method below reads or
        /// writes through it.
        /// </summary>
        private SCRIBBLELib.ImageViewerControl ocx;
        private AxImageViewerEventMulticaster eventMulticaster;
        /// <summary>
        /// Only stored and returned by OcxState; nothing else in the class reads it.
        /// </summary>
        private System.Windows.Forms.AxHost.State ocxState;

        public AxImageViewer()
        {
            this.ocx = new SCRIBBLELib.ImageViewerControl();
            // Fill docking keeps the inner control sized to the wrapper as the wrapper resizes.
            this.ocx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.ocx);
            // The sink the control reports its events to.
            this.eventMulticaster = new AxImageViewerEventMulticaster(this);
            // The sink must exist before this call. Only after it are the control's events routed
            // back into the Raise methods.
            this.ocx.Advise(this.eventMulticaster);
        }

        public System.Windows.Forms.AxHost.State OcxState
        {
            get { return this.ocxState; }
            set { this.ocxState = value; }
        }

        /// <summary>
        /// No checks here; how a null or empty name is handled is up to the inner control.
        /// </summary>
        public virtual string FileName
        {
            get { return this.ocx.FileName; }
            set { this.ocx.FileName = value; }
        }

        public virtual short View
        {
            get { return this.ocx.View; }
            set { this.ocx.View = value; }
        }

        public virtual double ViewSize
        {
            get { return this.ocx.ViewSize; }
            set { this.ocx.ViewSize = value; }
        }

        /// <summary>
        /// These are separate from the inherited Control events Click, MouseMove, MouseDown and
        /// MouseUp. Only the sink raises them, so handlers on the inherited events do not see these
        /// notifications.
        /// </summary>
        public event EventHandler ClickEvent;
        public event EventHandler DblClick;
        public event _DImageViewerEvents_MouseMoveEventHandler MouseMoveEvent;
        public event _DImageViewerEvents_MouseDownEventHandler MouseDownEvent;
        public event _DImageViewerEvents_MouseUpEventHandler MouseUpEvent;

        /// <summary>
        /// Both methods are empty; they only satisfy ISupportInitialize so callers may bracket
        /// setup with them.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The page number and the short result pass through unchanged; the meaning of the result
        /// is defined by the inner control.
        /// </summary>
        public virtual short LoadMultiPage(string strFileName, short iPage)
        {
            return this.ocx.LoadMultiPage(strFileName, iPage);
        }

        public virtual short GetTotalPage()
        {
            return this.ocx.GetTotalPage();
        }

        internal void RaiseOnClickEvent(object sender, EventArgs e)
        {
            // A null delegate means no subscriber, and the event is then dropped without error.
            if (this.ClickEvent != null)
            {
                this.ClickEvent(sender, e);
            }
        }

        internal void RaiseOnDblClick(object sender, EventArgs e)
        {
            if (this.DblClick != null)
            {
                this.DblClick(sender, e);
            }
        }

        internal void RaiseOnMouseMoveEvent(object sender, _DImageViewerEvents_MouseMoveEvent e)
        {
            if (this.MouseMoveEvent != null)
            {
                this.MouseMoveEvent(sender, e);
            }
        }

        internal void RaiseOnMouseDownEvent(object sender, _DImageViewerEvents_MouseDownEvent e)
        {
            if (this.MouseDownEvent != null)
            {
                this.MouseDownEvent(sender, e);
            }
        }

        internal void RaiseOnMouseUpEvent(object sender, _DImageViewerEvents_MouseUpEvent e)
        {
            if (this.MouseUpEvent != null)
            {
                this.MouseUpEvent(sender, e);
            }
        }
    }

    /// <summary>
    /// For one event, every handler in the invocation list gets this same instance. If one handler
    /// changes a public field, later handlers see the changed value.
    /// </summary>
    public class _DImageViewerEvents_MouseMoveEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DImageViewerEvents_MouseMoveEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public class _DImageViewerEvents_MouseDownEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DImageViewerEvents_MouseDownEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public class _DImageViewerEvents_MouseUpEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DImageViewerEvents_MouseUpEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }


    /// <summary>
    /// Sender is the AxImageViewer wrapper, because the sink passes its parent.
    /// </summary>
    public delegate void _DImageViewerEvents_MouseDownEventHandler(object sender, _DImageViewerEvents_MouseDownEvent e);

    public delegate void _DImageViewerEvents_MouseMoveEventHandler(object sender, _DImageViewerEvents_MouseMoveEvent e);

    public delegate void _DImageViewerEvents_MouseUpEventHandler(object sender, _DImageViewerEvents_MouseUpEvent e);
}
