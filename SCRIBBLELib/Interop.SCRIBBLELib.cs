/*
 * Wraps a COM image viewer control for .NET and routes its outgoing events to .NET delegates.
 * ImageViewerClass declares the control's methods by dispatch ID, and the runtime's COM interop
 * supplies their bodies. _DImageViewerEvents_EventProvider takes the control as an
 * IConnectionPointContainer and looks up its event connection point on the first handler add. For
 * every added handler it creates a _DImageViewerEvents_SinkHelper, advises it, and keeps it with
 * its cookie in a list. When the control fires an event, each advised helper forwards it to the
 * single delegate it holds; removing the last helper releases the connection point, so the next
 * add starts over from the lookup.
 */
namespace SCRIBBLELib {
    
    
    /// <summary>
    ///_DImageViewerEvents_SinkHelper
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DImageViewerEvents_SinkHelper : _DImageViewerEvents {
        
        /// <summary>
        /// Each helper represents one subscription. The add_ method that creates a helper sets only
        /// one of these five delegate fields, and the constructor leaves the others null, so a
        /// helper advised for Click does nothing when the control calls its MouseMove.
        /// </summary>
        public _DImageViewerEvents_ClickEventHandler m_ClickDelegate;
        
        public _DImageViewerEvents_DblClickEventHandler m_DblClickDelegate;
        
        public _DImageViewerEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        
        public _DImageViewerEvents_MouseDownEventHandler m_MouseDownDelegate;
        
        public _DImageViewerEvents_MouseUpEventHandler m_MouseUpDelegate;
        
        /// <summary>
        /// Connection cookie returned by IConnectionPoint.Advise. It stays 0 until the provider
        /// stores it, and the matching remove_ method passes it to Unadvise to detach this
        /// particular helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        ///Click
        /// </summary>
        public void Click() {
            // The COM source calls this method on every advised sink, including helpers created
            // for other events, so this null check is what keeps those helpers silent. It also
            // covers the short gap in add_Click between Advise returning and the delegate being
            // assigned.
            if ((this.m_ClickDelegate != null)) {
                this.m_ClickDelegate();
            }
        }
        
        /// <summary>
        ///DblClick
        /// </summary>
        public void DblClick() {
            if ((this.m_DblClickDelegate != null)) {
                this.m_DblClickDelegate();
            }
        }
        
        /// <summary>
        ///MouseMove
        /// </summary>
        public void MouseMove(short Button, short Shift, int x, int y) {
            // The mouse arguments are passed to the handler unchanged; the helper does no
            // conversion of Button, Shift or the coordinates.
            if ((this.m_MouseMoveDelegate != null)) {
                this.m_MouseMoveDelegate(Button, Shift, x, y);
            }
        }
        
        /// <summary>
        ///MouseDown
        /// </summary>
        public void MouseDown(short Button, short Shift, int x, int y) {
            if ((this.m_MouseDownDelegate != null)) {
                this.m_MouseDownDelegate(Button, Shift, x, y);
            }
        }
        
        /// <summary>
        ///MouseUp
        /// </summary>
        public void MouseUp(short Button, short Shift, int x, int y) {
            if ((this.m_MouseUpDelegate != null)) {
                this.m_MouseUpDelegate(Button, Shift, x, y);
            }
        }
        
        /// <summary>
        ///_DImageViewerEvents_SinkHelper
        /// </summary>
        internal _DImageViewerEvents_SinkHelper() {
            // Every field starts cleared, and the provider fills in the cookie and one delegate
            // after Advise. The constructor is internal, so helpers are created only inside this
            // assembly, as the provider's add_ methods do.
            this.m_dwCookie = 0;
            this.m_ClickDelegate = null;
            this.m_DblClickDelegate = null;
            this.m_MouseMoveDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseUpDelegate = null;
        }
    }
    
    /// <summary>
    ///Proxy class for sink interface _DImageViewerEvents
    /// </summary>
    internal sealed partial class _DImageViewerEvents_EventProvider : _DImageViewerEvents_Event, System.IDisposable {
        
        /// <summary>
        /// The control object passed to the constructor, cast to IConnectionPointContainer. Only
        /// Init uses it, to find the event connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sink helpers currently advised, in order of addition. Init creates it together with
        /// m_ConnectionPoint, and the remove_ methods set it back to null together with that field
        /// when the last helper goes, so a null list means no subscription is active.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point shared by all helpers. It is null before the first add and after the
        /// last remove, which is the signal the add_ methods use to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only from the add_ methods while the provider's lock is held, and only when
        /// m_ConnectionPoint is null. If FindConnectionPoint throws, neither field is set, and the
        /// exception leaves the add_ call after its finally has released the lock.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pICP = null;
            // The interface identifier passed to FindConnectionPoint: that of the event interface.
            System.Guid uuidDIID = typeof(_DImageViewerEvents).GUID;
            // FindConnectionPoint is asked for the outgoing interface identified by that GUID. The
            // result is stored as the single connection point that every sink helper of this
            // provider advises on.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref uuidDIID, out pICP);
            // Kept in a field so every add_ and remove_ method can reach it; a remove_ method
            // releases it with Marshal.ReleaseComObject when the last helper is removed.
            this.m_ConnectionPoint = pICP;
            // A fresh, empty list is made on every Init, matching the newly found connection
            // point.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        ///Click
        /// </summary>
        public void add_Click(_DImageViewerEvents_ClickEventHandler value) {
            // Locks on the provider itself, so add and remove calls for all five events run one at
            // a time against the shared list and connection point.
            System.Threading.Monitor.Enter(this);
            try {
                // This is either the first subscription or the first one after the last was
                // removed, so the connection point is looked up and the list created.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                // A new helper is made for every add, even for a delegate that was added before.
                // Adding one handler twice yields two advised helpers and two calls per event.
                _DImageViewerEvents_SinkHelper _SinkHelper = new _DImageViewerEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the helper with the control and returns the cookie. If it
                // throws, the helper is neither stored nor given the delegate, and the finally
                // still releases the lock.
                this.m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                _SinkHelper.m_dwCookie = cookie;
                // Only the Click slot is set; the other four slots stay null from the constructor.
                _SinkHelper.m_ClickDelegate = value;
                // Stored so remove_Click can find it by delegate and unadvise it with its cookie.
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally {
                // Exit sits in finally so the lock is released even when Init or Advise throws.
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///Click
        /// </summary>
        public void remove_Click(_DImageViewerEvents_ClickEventHandler value) {
            // Runs under the same lock as add_Click. Calling it with a handler that was never
            // added, or before any add, changes nothing.
            System.Threading.Monitor.Enter(this);
            try {
                // The list is null when no handler has been added since construction or since the
                // last helper was removed.
                if ((this.m_aEventSinkHelpers != null)) {
                    // cnt is read before any removal. The loop breaks right after removing, so the
                    // stale count is never used to index the shortened list.
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < cnt)) {
                        do {
                            // The list only ever receives sink helpers from the add_ methods, so
                            // this cast matches what was stored.
                            _DImageViewerEvents_SinkHelper _SinkHelper = ((_DImageViewerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Delegate equality compares target and method, so a new delegate
                            // built from the same method on the same object matches. Helpers for
                            // other events have a null Click slot and are skipped. Only the first
                            // match is removed, so a handler added twice needs two removes.
                            if (((_SinkHelper.m_ClickDelegate != null) 
                                        && _SinkHelper.m_ClickDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise uses the cookie saved by add_Click. If it throws, the
                                // helper is already out of the list, and the finally still
                                // releases the lock.
                                this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                // cnt included this helper, so cnt <= 1 means the list is now
                                // empty. Example: with a Click and a MouseMove helper, removing
                                // Click sees cnt 2 and keeps the connection. Removing MouseMove
                                // next sees cnt 1, releases the connection point and nulls both
                                // fields, so the following add calls Init again.
                                if ((cnt <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Leaves the loop after the first match, so at most one helper is
                                // detached per call.
                                break;
                            }
                            // No match at this index. The do-while was entered only because cnt is
                            // at least 1, so reading index 0 was valid.
                            index = (index + 1);
                        }
                        while ((index < cnt));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///DblClick
        /// </summary>
        public void add_DblClick(_DImageViewerEvents_DblClickEventHandler value) {
            // Same steps as add_Click, storing the handler in the DblClick slot of a new helper.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DImageViewerEvents_SinkHelper _SinkHelper = new _DImageViewerEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                _SinkHelper.m_dwCookie = cookie;
                _SinkHelper.m_DblClickDelegate = value;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///DblClick
        /// </summary>
        public void remove_DblClick(_DImageViewerEvents_DblClickEventHandler value) {
            // Same search and teardown as remove_Click, matching on each helper's DblClick slot.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < cnt)) {
                        do {
                            _DImageViewerEvents_SinkHelper _SinkHelper = ((_DImageViewerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((_SinkHelper.m_DblClickDelegate != null) 
                                        && _SinkHelper.m_DblClickDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                if ((cnt <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < cnt));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///MouseMove
        /// </summary>
        public void add_MouseMove(_DImageViewerEvents_MouseMoveEventHandler value) {
            // Same steps as add_Click, storing the handler in the MouseMove slot of a new helper.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DImageViewerEvents_SinkHelper _SinkHelper = new _DImageViewerEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                _SinkHelper.m_dwCookie = cookie;
                _SinkHelper.m_MouseMoveDelegate = value;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///MouseMove
        /// </summary>
        public void remove_MouseMove(_DImageViewerEvents_MouseMoveEventHandler value) {
            // Same search and teardown as remove_Click, matching on each helper's MouseMove slot.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < cnt)) {
                        do {
                            _DImageViewerEvents_SinkHelper _SinkHelper = ((_DImageViewerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Helpers added through other add_ methods have a null MouseMove slot.
                            // So if one handler object is registered for both MouseMove and
                            // MouseDown, this removes only its MouseMove helper.
                            if (((_SinkHelper.m_MouseMoveDelegate != null) 
                                        && _SinkHelper.m_MouseMoveDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                if ((cnt <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < cnt));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///MouseDown
        /// </summary>
        public void add_MouseDown(_DImageViewerEvents_MouseDownEventHandler value) {
            // Same steps as add_Click, storing the handler in the MouseDown slot of a new helper.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DImageViewerEvents_SinkHelper _SinkHelper = new _DImageViewerEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                _SinkHelper.m_dwCookie = cookie;
                _SinkHelper.m_MouseDownDelegate = value;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///MouseDown
        /// </summary>
        public void remove_MouseDown(_DImageViewerEvents_MouseDownEventHandler value) {
            // Same search and teardown as remove_Click, matching on each helper's MouseDown slot.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < cnt)) {
                        do {
                            _DImageViewerEvents_SinkHelper _SinkHelper = ((_DImageViewerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((_SinkHelper.m_MouseDownDelegate != null) 
                                        && _SinkHelper.m_MouseDownDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                if ((cnt <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < cnt));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///MouseUp
        /// </summary>
        public void add_MouseUp(_DImageViewerEvents_MouseUpEventHandler value) {
            // Same steps as add_Click, storing the handler in the MouseUp slot of a new helper.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                _DImageViewerEvents_SinkHelper _SinkHelper = new _DImageViewerEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(_SinkHelper, out cookie);
                _SinkHelper.m_dwCookie = cookie;
                _SinkHelper.m_MouseUpDelegate = value;
                this.m_aEventSinkHelpers.Add(_SinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///MouseUp
        /// </summary>
        public void remove_MouseUp(_DImageViewerEvents_MouseUpEventHandler value) {
            // Same search and teardown as remove_Click, matching on each helper's MouseUp slot.
            // When it removes the last remaining helper of any kind, it also releases the shared
            // connection point.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < cnt)) {
                        do {
                            _DImageViewerEvents_SinkHelper _SinkHelper = ((_DImageViewerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((_SinkHelper.m_MouseUpDelegate != null) 
                                        && _SinkHelper.m_MouseUpDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(_SinkHelper.m_dwCookie);
                                if ((cnt <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < cnt));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        ///_DImageViewerEvents_EventProvider
        /// </summary>
        public _DImageViewerEvents_EventProvider(object container) {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer. No connection point is looked up here; that waits for the
            // first add.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        ///Dispose
        /// </summary>
        public void Dispose() {
            // Looks up Object.Finalize through reflection and invokes it on this instance, running
            // finalization now. SuppressFinalize then stops the garbage collector from running it
            // again later.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    ///ImageViewer Class
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("C9460283-3EED-11D0-A647-00A0C91EF7B9")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfaces("SCRIBBLELib._DImageViewerEvents\0\0")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
    public partial class ImageViewerClass : _DImageViewer, ImageViewer, _DImageViewerEvents_Event {
        
        /// <summary>
        /// These extern methods have no managed body. Because the class is ComImport, the runtime's
        /// COM interop forwards each call to the control, and DispId gives the dispatch identifier
        /// each member binds to. PreserveSig keeps the declared signature as is, so return values
        /// come back directly rather than through HRESULT-to-exception translation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(22)]
        public virtual extern void Rotate90();
        
        /// <summary>
        /// Both string arguments are marshaled as COM BSTRs, and the short return value is passed
        /// back to the caller unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(23)]
        public virtual extern short Save([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileType);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(24)]
        public virtual extern short GetHorzScrollBarPos();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(25)]
        public virtual extern short GetVertScrollBarPos();
        
        /// <summary>
        /// The two getters return positions as short, and this setter takes the same type, so a
        /// value read from one can be passed straight back here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(26)]
        public virtual extern void SetScrollBarPos(short x, short y);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(27)]
        public virtual extern short PrintImage(bool bShow);
        
        /// <summary>
        /// ComAliasName tags the uint as stdole.OLE_COLOR in the type library, so the color crosses
        /// to the control as a plain 32-bit unsigned integer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(28)]
        public virtual extern void SetBackgroundColor([System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")] uint bgColor);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(29)]
        public virtual extern void Redraw();
        
        /// <summary>
        /// Takes a file name and a page number as short. GetTotalPage also returns a short, so page
        /// values share the same 16-bit range.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(30)]
        public virtual extern short LoadMultiPage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileName, short iPage);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(31)]
        public virtual extern short GetTotalPage();
        
        /// <summary>
        /// Width and height are shorts, so requested sizes cannot exceed 32767.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(32)]
        public virtual extern short SaveBySize([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileType, short iUserWidth, short iUserHeight);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(33)]
        public virtual extern short PrintImageBySize(bool bShow, short iUserWidth, short iUserHeight);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(34)]
        public virtual extern void Rotate180();
        
        /// <summary>
        /// The arguments are, in order, position, font name, size, three style flags, color and
        /// text. BSTR marshaling applies to the two strings, and the OLE_COLOR alias applies to the
        /// color, as in SetBackgroundColor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(35)]
        public virtual extern void SetPrintText(short iXPos, short iYPos, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFontName, short iFontSize, bool bFontBold, bool bFontItalic, bool bFontUnderline, [System.Runtime.InteropServices.ComAliasName("stdole.OLE_COLOR")] uint clrFontColor, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strText);
        
        /// <summary>
        /// The return value is marshaled as a COM interface pointer and exposed through the
        /// stdole.StdPicture wrapper type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(36)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern stdole.StdPicture Copy2PictureBox();
        
        /// <summary>
        /// Declared with an int return, so whatever the control hands back arrives as a 32-bit
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(37)]
        public virtual extern int Copy2HBITMAP();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(38)]
        public virtual extern bool Copy2Clipboard();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(39)]
        public virtual extern short PrintImage2Printer([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPrintName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(40)]
        public virtual extern short PrintImageBySize2Printer(short iUserWidth, short iUserHeight, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPrinterName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(41)]
        public virtual extern bool AddTIF([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(42)]
        public virtual extern bool SaveTIF([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileName);
        
        /// <summary>
        /// AddTIF, SaveTIF, GetTIFCount, GetTIFFileName, RemoveTIF and RemoveAllTIF share a short
        /// index and count type. GetTIFFileName's result is marshaled back from a BSTR into a
        /// managed string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(43)]
        public virtual extern short GetTIFCount();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(44)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetTIFFileName(short iIndex);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(45)]
        public virtual extern bool RemoveTIF(short iIndex);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(46)]
        public virtual extern void RemoveAllTIF();
        
        /// <summary>
        /// Takes two file names and a type string, all as BSTRs, followed by a short page number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(47)]
        public virtual extern short ExportTIF([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strInputFile, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOutputFile, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFileType, short iPageNo);
        
        /// <summary>
        /// This is the last member, with dispatch ID 48; the IDs in this class run from 22 through
        /// 48 without gaps.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(((System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)))]
        [System.Runtime.InteropServices.DispId(48)]
        public virtual extern short Image2PDF([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSourceFile, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPDFFile);
    }
    
    /// <summary>
    ///TIF_COMPRESSION
    /// </summary>
    public enum TIF_COMPRESSION {
        
        /// <summary>
        /// Values are fixed explicitly from 0 to 4, so each name keeps its integer if the members
        /// are reordered. CompressionNone is 4, not 0, so a default-initialized field of this type
        /// holds CompressionLZW.
        /// </summary>
        CompressionLZW = 0,
        
        CompressionCCITT3 = 1,
        
        CompressionCCITT4 = 2,
        
        CompressionRle = 3,
        
        CompressionNone = 4,
    }
}
