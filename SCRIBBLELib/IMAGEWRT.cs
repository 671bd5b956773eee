#pragma warning disable CS1591

namespace SCRIBBLELib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    

    /// <summary>
    /// InterfaceIsIDispatch means no vtable is used, so reordering members changes nothing as long
    /// as each DispId still matches the control; FHidden keeps the interface out of type-library
    /// browsers.
    /// </summary>
    [ComImport()]
    [Guid("C9460281-3EED-11D0-A647-00A0C91EF7B9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DImageViewer
    {
        
        /// <summary>
        /// Every member uses the same MethodImpl flags: InternalCall means there is no managed body
        /// and the runtime supplies the COM call itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(22)]
        void Rotate90();
        
        /// <summary>
        /// Both strings are marshaled as BSTRs, the string form IDispatch carries; the short result
        /// comes back exactly as the control returns it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(23)]
        short Save([MarshalAs(UnmanagedType.BStr)] string strFileName, [MarshalAs(UnmanagedType.BStr)] string strFileType);
        
        /// <summary>
        /// The two getters return the positions that SetScrollBarPos takes, all as short, so
        /// positions are bounded to -32768..32767.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(24)]
        short GetHorzScrollBarPos();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(25)]
        short GetVertScrollBarPos();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(26)]
        void SetScrollBarPos(short x, short y);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(27)]
        short PrintImage(bool bShow);
        
        /// <summary>
        /// The uint carries an OLE_COLOR value, and the ComAliasName records the stdole alias so
        /// tools still see the COM type rather than a bare integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(28)]
        void SetBackgroundColor([ComAliasName("stdole.OLE_COLOR")] uint bgColor);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(29)]
        void Redraw();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(30)]
        short LoadMultiPage([MarshalAs(UnmanagedType.BStr)] string strFileName, short iPage);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(31)]
        short GetTotalPage();
        
        /// <summary>
        /// Width and height are shorts like the other BySize methods, so a size above 32767
        /// overflows before the call is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(32)]
        short SaveBySize([MarshalAs(UnmanagedType.BStr)] string strFileName, [MarshalAs(UnmanagedType.BStr)] string strFileType, short iUserWidth, short iUserHeight);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(33)]
        short PrintImageBySize(bool bShow, short iUserWidth, short iUserHeight);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(34)]
        void Rotate180();
        
        /// <summary>
        /// IDispatch passes arguments by position, so these nine parameters must stay in this exact
        /// order to line up with the control's own method.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(35)]
        void SetPrintText(short iXPos, short iYPos, [MarshalAs(UnmanagedType.BStr)] string strFontName, short iFontSize, bool bFontBold, bool bFontItalic, bool bFontUnderline, 
                          [ComAliasName("stdole.OLE_COLOR")] uint clrFontColor, [MarshalAs(UnmanagedType.BStr)] string strText);
        
        /// <summary>
        /// The returned interface is marshaled as stdole.StdPicture, which needs the stdole interop
        /// types to be referenced.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(36)]
        [return: MarshalAs(UnmanagedType.Interface)]
        stdole.StdPicture Copy2PictureBox();
        
        /// <summary>
        /// The result is a plain int, so the caller gets the value as a number and any handle
        /// conversion is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(37)]
        int Copy2HBITMAP();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(38)]
        bool Copy2Clipboard();       
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(39)]
        short PrintImage2Printer([MarshalAs(UnmanagedType.BStr)] string strPrintName);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(40)]
        short PrintImageBySize2Printer(short iUserWidth, short iUserHeight, [MarshalAs(UnmanagedType.BStr)] string strPrinterName);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(41)]
        bool AddTIF([MarshalAs(UnmanagedType.BStr)] string strFileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(42)]
        bool SaveTIF([MarshalAs(UnmanagedType.BStr)] string strFileName);        
        
        /// <summary>
        /// The count is a short, the same type that GetTIFFileName and RemoveTIF take as their
        /// index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(43)]
        short GetTIFCount();
        
        /// <summary>
        /// The BSTR result is marshaled back into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(44)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTIFFileName(short iIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(45)]
        bool RemoveTIF(short iIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        void RemoveAllTIF();
        
        /// <summary>
        /// iPageNo is a short; the three strings are all passed as BSTRs in the order input,
        /// output, type.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        short ExportTIF([MarshalAs(UnmanagedType.BStr)] string strInputFile, [MarshalAs(UnmanagedType.BStr)] string strOutputFile, [MarshalAs(UnmanagedType.BStr)] string strFileType, short iPageNo);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        short Image2PDF([MarshalAs(UnmanagedType.BStr)] string strSourceFile, [MarshalAs(UnmanagedType.BStr)] string strPDFFile);       
    }
    

    /// <summary>
    /// Unlike the method interface, this one is not marked FHidden; a managed event sink implements
    /// it and the control calls it by DispId.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("C9460282-3EED-11D0-A647-00A0C91EF7B9")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DImageViewerEvents
    {
        
        /// <summary>
        /// The negative DispIds match the standard OLE stock-event ids for click, double-click and
        /// the mouse events, so each must stay paired with its method.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-600)]
        void Click();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-601)]
        void DblClick();
        
        /// <summary>
        /// The x and y aliases mark the coordinates as pixels; Button and Shift arrive as shorts.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-606)]
        void MouseMove(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-605)]
        void MouseDown(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-607)]
        void MouseUp(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
    }
    

    /// <summary>
    /// ComVisible(false) keeps these delegates out of what COM sees; each one copies the parameter
    /// list of the event method with the same name.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_ClickEventHandler();
    

    [ComVisible(false)]
    public delegate void _DImageViewerEvents_DblClickEventHandler();
    

    /// <summary>
    /// The mouse delegates keep the pixel aliases on x and y so their signatures stay identical to
    /// the event methods.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DImageViewerEvents_MouseDownEventHandler(short Button, short Shift, 
                                                                   [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, 
                                                                   [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
    

    [ComVisible(false)]
    public delegate void _DImageViewerEvents_MouseMoveEventHandler(short Button, short Shift, 
                                                                   [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, 
                                                                   [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
    

    [ComVisible(false)]
    public delegate void _DImageViewerEvents_MouseUpEventHandler(short Button, short Shift, 
                                                                 [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, 
                                                                 [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
}
