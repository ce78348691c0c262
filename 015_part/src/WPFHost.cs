/*
 * Hosts the editing UI and the mini hub, and converts movie options and title types between
 * pointer-based structs and managed objects. Init must run first: it installs a
 * CExternalFunctionManager in the Router, creates the EditingWrapper and subscribes to the
 * MiniHubService singleton. InitEditingUI then builds the UI, subscribes to editing events and
 * sets _isInit. Exit reads _isInit to decide whether to drop the editing handlers, then closes the
 * wrapper and unsubscribes the mini hub. The Trans methods read and write the movie name as the
 * string stored at the start of EditingOptions.
 */
using System;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows;
using Ellemex.Vision.EditingUI;
using Ellemex.Vision.MovieOption.Interface;
using System.Runtime.InteropServices;

using std;


public partial class WPFHost
{
    unsafe public static IEditingProxyNotify * _editingProxyNotify = null;
    unsafe public static IExteranlRequestNotify* _externalRequestNotify = null;

    public static EditingWrapper _editingWrapper = null;
    public static Ellemex.Vision.Utilities.ExternalFunction.ILicenseManager _licenseManager = null;
    public static Ellemex.Vision.Utilities.ExternalFunction.IMediaDetector _mediaDetector = null;
    public static Ellemex.Vision.Utilities.ExternalFunction.IExternalFunctionManager _externalFunctionManager = null;

    unsafe public static IMiniHubProxyNotify* _miniHubProxyNotify = null;
    public static MiniHubService _miniHubWrapper = null;
    /// <summary>
    /// Set by InitEditingUI; Exit unsubscribes the editing events only when this is true.
    /// </summary>
    public static bool _isInit = false;

    public static void Init()
    {
        Ellemex.Vision.Utilities.ExternalFunction.Router.ExternalFunctionManager = (Ellemex.Vision.Utilities.ExternalFunction.IExternalFunctionManager)new CExternalFunctionManager();
        _editingWrapper = new EditingWrapper();
        _miniHubWrapper = MiniHubService.Instance;
        _miniHubWrapper.Closed += OnNotifyMiniHubClose;
        _miniHubWrapper.FilesAdded += OnNotifyMiniHubFilesAdd;       
    }

    /// <summary>
    /// Requires Init to have created _editingWrapper, since it is dereferenced here without a
    /// check.
    /// </summary>
    public static void InitEditingUI()
    {
        _editingWrapper.InitUI();
        _editingWrapper.UndoChanged += OnNotifyUndoChanged;
        _editingWrapper.LoadChanged += OnNotifyLoadChanged;
        _editingWrapper.RequestSaveProject += OnRequestSaveProject;
        _isInit = true;
    }

    /// <summary>
    /// Matches the HwndSourceHook signature, so it can be attached to an HwndSource for the hosted
    /// child window.
    /// </summary>
    public static IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        //WM_GETDLGCODE: the child HWND asks for all keys (DLGC_WANTALLKEYS)
        if (msg == 0x0087)
        {
            handled = true;
            // Setting handled with this result stops WPF's default handling of the message.
            IntPtr result = new IntPtr(4);
            return result;
        }

        // Every other message returns zero and leaves handled as the caller passed it, so normal
        // processing continues.
        return new IntPtr(0);
    }

    /// <summary>
    /// Requires Init to have run, because both wrappers are dereferenced without null checks.
    /// </summary>
    unsafe public static void Exit()
    {
        Ellemex.Vision.Utilities.ExternalFunction.Router.ExternalFunctionManager = null;
        _editingProxyNotify = null;
        if (_isInit)
        {            
            _editingWrapper.UndoChanged -= OnNotifyUndoChanged;
            _editingWrapper.LoadChanged -= OnNotifyLoadChanged;
            _editingWrapper.RequestSaveProject-= OnRequestSaveProject;
        }

        // The wrapper is closed whether or not InitEditingUI ran.
        _editingWrapper.CloseWrapper();
        _editingWrapper = null;

        _miniHubWrapper.Closed -= OnNotifyMiniHubClose;
        _miniHubWrapper.FilesAdded -= OnNotifyMiniHubFilesAdd;  
    }

    /// <summary>
    /// Copies a managed string into a NativeString through a temporary unmanaged UTF-16 buffer.
    /// </summary>
    unsafe public static void MarshalString(string s, NativeString * os)
  {
    
    // A null or empty string leaves *os unchanged.
    if (s != null && s.Length > 0)
    {
      IntPtr ip = Marshal.StringToHGlobalUni(s);
      char * pc1 = (char *)(void *)ip;

      unsafe
      {
        char * pcEnd = pc1;
        // Walks to the terminating zero that StringToHGlobalUni appends, to find the end of the
        // text.
        while (*pcEnd != 0)
        {
          ++pcEnd;
        }
        // The byte distance is halved to get a char count: for "abc" the end is 6 bytes past the
        // start, so count is 3.
        uint count = (uint)((int)pcEnd - (int)pc1) / 2;
        os->hu(pc1, count);
      }
      
      char * pc3 = pc1;
      IntPtr p = new IntPtr(pc3);

      // The buffer is released as soon as hu returns, so the NativeString must not keep pointing
      // into it.
      Marshal.FreeHGlobal(p);
    }
  }

    unsafe public static void TransEditingOptions(EditingOptions * editingOptions, TitleOptions timelineOptions)
    {
        if (timelineOptions != null)
        {
            char* pString; 
            // When _Myres is 8 or more, the characters are read through _Bx._Ptr; below 8, for
            // example 7, they are read from the start of the struct itself.
            if ((editingOptions->_Myres) >= 8)
            {
                pString = (char *)editingOptions->_Bx._Ptr;
            }
            else
            {
                pString = (char *)editingOptions;
            }
            // The string constructor reads up to the first zero char.
            timelineOptions.MovieName = new string(pString);

            // Enum.ToObject does not check that the int is a defined member, so unknown values
            // pass through unchanged.
            timelineOptions.MovieType = (OptionsMovieType)Enum.ToObject(typeof(OptionsMovieType), editingOptions->_movieType);
            timelineOptions.Resolution = (OptionsResolution)Enum.ToObject(typeof(OptionsResolution), editingOptions->_movieResolution);
            timelineOptions.FrameRate = (OptionsFrameRate)Enum.ToObject(typeof(OptionsFrameRate), editingOptions->_frameRate);
            timelineOptions.VideoMode = (OptionsVideoMode)Enum.ToObject(typeof(OptionsVideoMode), editingOptions->_dispMode);
            timelineOptions.AspectRatio = (OptionsAspectRatio)Enum.ToObject(typeof(OptionsAspectRatio), editingOptions->_aspectRatio);
            timelineOptions.SampleRate = (OptionsSampleRate)Enum.ToObject(typeof(OptionsSampleRate), editingOptions->_sampleRate);
            timelineOptions.AudioFormat = (OptionsAudioFormat)Enum.ToObject(typeof(OptionsAudioFormat), editingOptions->_audioFormat);
        }
    }

    unsafe public static void TransTimelineOptions(TitleOptions timelineOptions,EditingOptions * editingOptions)
    {
        if (timelineOptions != null)
        {
            // The cast works because the movie name string sits at the start of EditingOptions,
            // the same place TransEditingOptions reads it from.
            MarshalString(timelineOptions.MovieName, (NativeString *)editingOptions);
            editingOptions->_movieType = (int)timelineOptions.MovieType;
            editingOptions->_movieResolution = (int)timelineOptions.Resolution;
            editingOptions->_frameRate = (int)timelineOptions.FrameRate;
            editingOptions->_dispMode = (int)timelineOptions.VideoMode;
            editingOptions->_aspectRatio = (int)timelineOptions.AspectRatio;
            editingOptions->_sampleRate = (int)timelineOptions.SampleRate;
            editingOptions->_audioFormat = (int)timelineOptions.AudioFormat;
        }
    }

    public static TitleType TransEditingTitleType(EditingTitleType type)
    {
        // Any value other than MOVIE or SLIDESHOW maps to MENU.
        if (type == EditingTitleType.MOVIE)
                return TitleType.MOVIE;
            else if (type == EditingTitleType.SLIDESHOW)
                return TitleType.SLIDESHOW ;
            else
                return TitleType.MENU; 
    }

    unsafe public static void TransTimelineTitleType(Enum type,EditingTitleType * titleType)
    {
        // object.Equals on the boxed enum matches only a TitleType of the same value; anything
        // else, including null, ends up as MENU.
        if (Equals(type, TitleType.MOVIE))
            *titleType = EditingTitleType.MOVIE;
        else
            *titleType = Equals(type, TitleType.SLIDESHOW) ? EditingTitleType.SLIDESHOW : EditingTitleType.MENU;
    }




}
