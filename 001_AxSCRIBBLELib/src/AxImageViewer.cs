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
        AxImageViewer parent;
        /// <summary>
        /// Every event is forwarded with the parent as sender, so form handlers see the
        /// AxImageViewer wrapper rather than this sink.
        /// </summary>
        public AxImageViewerEventMulticaster(AxImageViewer parent)
        {
            this.parent = parent;
        }        public virtual void Click()
        {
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
        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            _DImageViewerEvents_MouseUpEvent e = new _DImageViewerEvents_MouseUpEvent(button, shift, x, y);
            parent.RaiseOnMouseUpEvent(parent, e);
        }

    }


    public delegate void _DImageViewerEvents_MouseDownEventHandler(object sender, _DImageViewerEvents_MouseDownEvent e);

    public delegate void _DImageViewerEvents_MouseMoveEventHandler(object sender, _DImageViewerEvents_MouseMoveEvent e);

    public delegate void _DImageViewerEvents_MouseUpEventHandler(object sender, _DImageViewerEvents_MouseUpEvent e);
}
