/*
 * Bridges a native editing host to managed editing components and supplies the native string,
 * container and module-lifetime plumbing those calls rest on. Most proxy entry points take a
 * CEditingProxy pointer, check WPFHost._editingWrapper, turn native EditingInfo, option and
 * wide-string blocks into managed objects by fixed byte offsets, and forward the call; with no
 * wrapper they return a fixed default instead. The string and container helpers read a wide
 * string's capacity word at offset 20: at 8 or more, the first word points to a separately
 * allocated buffer, otherwise the characters sit inline at offset 0. The lifetime part counts
 * module loads in ex, keeps load-failure messages in GCHandle slots, and sets up encoded
 * exit-callback buffers. A GCHandle slot must be filled by AllocHandle before SetHandleTarget,
 * GetHandleTarget or FreeHandle use it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

using b;
using std;

using Ellemex.Vision.Editing;
using Ellemex.Vision.Editing.Interface;
using Ellemex.Vision.EditingUI;
using Ellemex.Vision.MovieOption.Interface;
using Ellemex.Vision.Utilities;
using Ellemex.Vision.AssetsManager;
using Ellemex.Vision.AssetsManager.Serialization;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first OnModuleUnload call that gets past the enabled check, through
	/// Interlocked.Exchange, so later unload events skip the exit work; ResetUnloadGuardFlag puts
	/// it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadGuardFlag;

	/// <summary>
	/// Fixed-address statics keep one location for the whole run, so native code can hold their
	/// addresses; of this state, the code shown only resets it to 0 in ResetLoadProgressState.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State LoadProgressState;

	/// <summary>
	/// Only cleared, by ResetEditingActiveFlag, in the code shown.
	/// </summary>
	[FixedAddressValueType]
	internal static bool EditingActiveFlag;

	/// <summary>
	/// Only reset to 0, by ResetUnloadProgressState, in the code shown.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State UnloadProgressState;

	/// <summary>
	/// OnModuleUnload does nothing while this is 0, whatever the guard flag holds.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadEnabledFlag;

	/// <summary>
	/// Only reset to 0, by ResetInitProgressState, in the code shown.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State InitProgressState;

	/// <summary>
	/// Only reset to 0, by ResetExitProgressState, in the code shown.
	/// </summary>
	[FixedAddressValueType]
	internal static b.Progress.State ExitProgressState;

	/// <summary>
	/// Capacity of the per-domain exit list, set to 32 by _initatexit_app_domain; its 128-byte
	/// buffer holds 32 four-byte entries.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Encoded start of the per-domain exit list; it holds the EncodePointer result, so it must go
	/// through DecodePointer before use as an address.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Encoded end of the used part of the exit list; _initatexit_app_domain sets it equal to the
	/// start, which marks an empty list.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value read by GetStoredValue; SetStoredValue clears it before calling ny.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* StoredHandlePointer;

	/// <summary>
	/// Number of outstanding AcquireInit calls; DecrementInitCount calls oa when it falls back to
	/// 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitReferenceCount;

	/// <summary>
	/// Windows API that reverses EncodePointer; it gives the plain address back from an encoded
	/// exit-list pointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);

	/// <summary>
	/// Returns the runtime library's encoded form of a null pointer.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Windows API that scrambles a pointer with a per-process value; both _initatexit methods
	/// store their buffers only in this form.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern unsafe void* EncodePointer(void* Ptr);

	/// <summary>
	/// Called on a container's first word before its storage is freed in ReleaseVector and the
	/// Clear helpers.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseContainerBase(std._Container_base0* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void PrintCrtError(sbyte* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetClientRect(WindowHandle* p0, tagRECT* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void PrintCrtWarning(sbyte* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// Native allocation of the given byte count; buffers from it are returned through delete or
	/// ReleaseNativeMemory.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* NativeAllocate(uint p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseNativeMemory(void* p0);

	/// <summary>
	/// Used by MoveAssignString to copy inline characters, the terminator included.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	/// <summary>
	/// Native deallocation that every destroy and release helper below uses for heap string
	/// buffers, container blocks and tree nodes.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ExceptionDestroy(std.exception* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

	/// <summary>
	/// Called by ExitCallback only while fa is set.
	/// </summary>
	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

	/// <summary>
	/// Has an empty body, so the construct helpers that call it from their finally blocks release
	/// nothing on a failed construction.
	/// </summary>
	internal static unsafe void delete(void* s, void* t)
    {
    }

	/// <summary>
	/// Compares up to _Count UTF-16 units as unsigned 16-bit values and stops at the first
	/// difference; a count of 0 gives 0 without reading either pointer.
	/// </summary>
	internal static unsafe int CompareWideStrings(char* _First1, char* _First2, uint _Count)
    {
        char* left = _First1;
        char* right = _First2;

        for (uint remaining = _Count; 0U < remaining; remaining = remaining - 1U)
        {
            ushort leftChar = *(ushort*)left;
            ushort rightChar = *(ushort*)right;
            if (leftChar != rightChar)
            {
                // For example "ab" against "ac" with count 2: 0x62 is below 0x63, so -1 is
                // returned; equal units never reach here.
                int result = -1;
                // Equal units were handled above, so this branch means the left unit is strictly
                // greater and the result becomes 1.
                if (leftChar >= rightChar)
                {
                    result = -result;
                }

                return result;
            }

            // Each step moves both pointers by 2 bytes, one UTF-16 unit.
            left = (char*)((nint)left + 2);
            right = (char*)((nint)right + 2);
        }

        return 0;
    }

	/// <summary>
	/// Empties the wide string at the start of the chapter: a buffer is freed only when capacity is
	/// 8 or more, then capacity 7, length 0 (offset 16) and a zero first character leave an empty
	/// inline string.
	/// </summary>
	internal static unsafe void ResetEditingChapter(EditingChapter* chapter)
    {
        EditingChapter* capacity = (EditingChapter*)((nint)chapter + 20);
        if (8U <= (uint)*(int*)capacity)
        {
            delete((void*)*(int*)chapter);
        }

        *(int*)capacity = 7;
        *(int*)((nint)chapter + 16) = 0;
        *(short*)chapter = 0;
    }

	/// <summary>
	/// The byte at offset 4 of the proxy records whether WPFHost.Init has run, so repeated calls
	/// start the host only once; ExitWpfHost clears the same byte.
	/// </summary>
	internal static unsafe void InitWpfHostIfNeeded(CEditingProxy* proxy)
    {
        if (*(byte*)((nint)proxy + 4) == 0)
        {
            WPFHost.Init();
            *(sbyte*)((nint)proxy + 4) = 1;
        }
    }

	/// <summary>
	/// Makes no check of the initialized byte at offset 4, so it does not itself ensure
	/// WPFHost.Init ran first.
	/// </summary>
	internal static unsafe void InitEditingUi(CEditingProxy* proxy)
    {
        WPFHost.InitEditingUI();
    }

	/// <summary>
	/// Runs WPFHost.Exit only when the byte at offset 4 is exactly 1, then sets it to 0, so a
	/// second call or a call before init does nothing.
	/// </summary>
	internal static unsafe void ExitWpfHost(CEditingProxy* proxy)
    {
        if (*(byte*)((nint)proxy + 4) == 1)
        {
            WPFHost.Exit();
            *(sbyte*)((nint)proxy + 4) = 0;
        }
    }

	/// <summary>
	/// Writes the closed flag into the byte at offset 5, next to the host-initialized byte at
	/// offset 4.
	/// </summary>
	internal static unsafe void SetEditingClosed(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool bClosed)
    {
        *(bool*)((nint)proxy + 5) = bClosed;
    }

	/// <summary>
	/// A null listener is ignored, so any listener already set stays in place.
	/// </summary>
	internal static unsafe void SetEditingProxyListener(CEditingProxy* proxy, IEditingProxyNotify* notify)
    {
        if (notify != null)
        {
            WPFHost._editingProxyNotify = notify;
        }
    }

	internal static unsafe void SetMiniHubProxyListener(CEditingProxy* proxy, IMiniHubProxyNotify* notify)
    {
        if (notify != null)
        {
            WPFHost._miniHubProxyNotify = notify;
        }
    }

	/// <summary>
	/// With no MiniHub wrapper this call does nothing; the next two calls follow the same rule.
	/// </summary>
	internal static unsafe void OpenMiniHubBrowser(CEditingProxy* proxy)
    {
        if (WPFHost._miniHubWrapper != null)
        {
            WPFHost._miniHubWrapper.OpenMiniHubBrowser();
        }
    }

	internal static unsafe void CloseMiniHubBrowser(CEditingProxy* proxy)
    {
        if (WPFHost._miniHubWrapper != null)
        {
            WPFHost._miniHubWrapper.CloseMiniHubBrowser();
        }
    }

	/// <summary>
	/// Returns false when no MiniHub wrapper exists.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsMiniHubInstalled(CEditingProxy* proxy)
    {
        if (WPFHost._miniHubWrapper != null)
        {
            return WPFHost._miniHubWrapper.IsMiniHubInstalled;
        }

        return false;
    }

	/// <summary>
	/// Unlike the other listener setters, null is stored too, so passing null clears the license
	/// listener.
	/// </summary>
	internal static unsafe void SetLicenseProxyListener(CEditingProxy* proxy, ILicenseProxyNotify* notify)
    {
        CExternalLicenseManager.LicenseProxyNotify = notify;
    }

	/// <summary>
	/// MainWindow is a static on EditingWrapper, but it is set only once a wrapper instance exists;
	/// otherwise the handle is dropped.
	/// </summary>
	internal static unsafe void SetEditingMainWindow(CEditingProxy* proxy, WindowHandle* hWnd)
    {
        if (WPFHost._editingWrapper != null)
        {
            nint mainWindow = new IntPtr((void*)hWnd);
            EditingWrapper.MainWindow = mainWindow;
        }
    }

	/// <summary>
	/// Fills info from the wrapper's current title: title id at offset 0, NEE string at 4, NV
	/// string at 32 (4 plus one 28-byte string), chapters at 60, options at 72 and title type at
	/// 128. With no wrapper or no load info, info is left as it was.
	/// </summary>
	internal static unsafe void GetEditingLoadInfo(CEditingProxy* proxy, EditingInfo* info)
    {
        if (WPFHost._editingWrapper != null)
        {
            TitleLoadInfo loadInfo = WPFHost._editingWrapper.GetLoadInfo();
            if (loadInfo != null)
            {
                *(int*)info = loadInfo.TitleId;
                WPFHost.MarshalString(loadInfo.NEEStream, (std.NativeString*)((nint)info + 4));
                WPFHost.MarshalString(loadInfo.NVStream, (std.NativeString*)((nint)info + 32));
                WPFHost.TransTimelineChapters(loadInfo.Chapters, (std.g*)((nint)info + 60));
                WPFHost.TransTimelineOptions(loadInfo.Options, (EditingOptions*)((nint)info + 72));
                WPFHost.TransTimelineTitleType(loadInfo.Type, (EditingTitleType*)((nint)info + 128));
            }
        }
    }

	/// <summary>
	/// Forwards the activation state only when the editing wrapper exists.
	/// </summary>
	internal static unsafe void NotifyMainWindowActiveChanged(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool actived)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.NotifyMainWindowActiveChanged(actived);
        }
    }

	/// <summary>
	/// Does nothing when no editing wrapper exists, unlike PauseEditingProxy.
	/// </summary>
	internal static unsafe void PauseEditing(CEditingProxy* proxy)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.Pause();
        }
    }

	/// <summary>
	/// Without a wrapper, nothing can be undone or redone, so false is returned.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CanUndoRedo(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool isRedo)
    {
        if (WPFHost._editingWrapper != null)
        {
            return WPFHost._editingWrapper.CanUndoRedo(isRedo);
        }

        return false;
    }

	/// <summary>
	/// Playback is paused first, then the undo or redo step runs.
	/// </summary>
	internal static unsafe void UndoRedoEditing(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool isRedo)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.Pause();
            WPFHost._editingWrapper.UndoRedo(isRedo);
        }
    }

	/// <summary>
	/// With no wrapper the editing is reported as empty (true), not false as the other queries
	/// default.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEditingEmpty(CEditingProxy* proxy)
    {
        if (WPFHost._editingWrapper != null)
        {
            return WPFHost._editingWrapper.IsEmpty;
        }

        return true;
    }

	/// <summary>
	/// Returns false when no wrapper exists, so no title is reported as a slideshow.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSlideshowTitle(CEditingProxy* proxy, int titleId)
    {
        if (WPFHost._editingWrapper != null)
        {
            return WPFHost._editingWrapper.IsSlideshow(titleId);
        }

        return false;
    }

	/// <summary>
	/// bClear is passed on to the wrapper, which decides whether asking also clears the changed
	/// state; with no wrapper false is returned.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEditingChanged(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool bClear)
    {
        if (WPFHost._editingWrapper != null)
        {
            return WPFHost._editingWrapper.IsChanged(bClear);
        }

        return false;
    }

	internal static unsafe void ClearAllChanged(CEditingProxy* proxy)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.ClearAllChanged();
        }
    }

	internal static unsafe void RemoveTitle(CEditingProxy* proxy, int titleId)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.Remove(titleId);
        }
    }

	/// <summary>
	/// The native window handle is passed as an IntPtr parent for the dialog.
	/// </summary>
	internal static unsafe void InitEditSettingDialog(CEditingProxy* proxy, WindowHandle* hwndParent)
    {
        if (WPFHost._editingWrapper != null)
        {
            nint parent = (IntPtr)(void*)hwndParent;
            WPFHost._editingWrapper.InitEditSettingDlg(parent);
        }
    }

	/// <summary>
	/// newProject picks QueryType.Edit, otherwise QueryType.SwitchTitle; with no wrapper true is
	/// returned, so the caller goes ahead as if the dialog agreed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PopupSettingChangedDialog(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool newProject, EditingOptions* options)
    {
        if (WPFHost._editingWrapper != null)
        {
            TitleOptions titleOptions = new TitleOptions();
            WPFHost.TransEditingOptions(options, titleOptions);
            if (newProject)
            {
                return WPFHost._editingWrapper.TryPopupSettingChangedDlg(QueryType.Edit, titleOptions);
            }

            return WPFHost._editingWrapper.TryPopupSettingChangedDlg(QueryType.SwitchTitle, titleOptions);
        }

        return true;
    }

	/// <summary>
	/// Builds a TitleLoadInfo from the native block, lets the wrapper adjust it, and copies strings
	/// and options back only when the wrapper reports a change; chapters start empty and the title
	/// type is neither read nor written.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotifySettingChanged(CEditingProxy* proxy, EditingInfo* info)
    {
        if (WPFHost._editingWrapper != null)
        {
            TitleLoadInfo loadInfo = new TitleLoadInfo();
            loadInfo.TitleId = *(int*)info;
            char* neeStream;
            // Offset 24 is the capacity word of the NEE string at offset 4; for example capacity 7
            // means the characters are inline at info+4, while 15 means the word at info+4 is a
            // pointer to them.
            if (8U <= (uint)*(int*)((nint)info + 4 + 20))
            {
                neeStream = (char*)*(int*)((nint)info + 4);
            }
            else
            {
                neeStream = (char*)((nint)info + 4);
            }

            // The string constructor reads up to the first zero character, not up to the stored
            // length.
            loadInfo.NEEStream = new string(neeStream);
            char* nvStream;
            // Offset 52 is the capacity word of the NV string at offset 32, tested the same way.
            if (8U <= (uint)*(int*)((nint)info + 32 + 20))
            {
                nvStream = (char*)*(int*)((nint)info + 32);
            }
            else
            {
                nvStream = (char*)((nint)info + 32);
            }

            loadInfo.NVStream = new string(nvStream);
            loadInfo.Chapters = new List<TitleChapter>();
            loadInfo.Options = new TitleOptions();
            EditingOptions* options = (EditingOptions*)((nint)info + 72);
            WPFHost.TransEditingOptions(options, loadInfo.Options);
            // The wrapper may rewrite loadInfo's strings and options in place; the native block is
            // updated below only when it returns true.
            bool changed = WPFHost._editingWrapper.NotifySettingChanged(loadInfo);
            if (changed)
            {
                WPFHost.MarshalString(loadInfo.NVStream, (std.NativeString*)((nint)info + 32));
                WPFHost.MarshalString(loadInfo.NEEStream, (std.NativeString*)((nint)info + 4));
                WPFHost.TransTimelineOptions(loadInfo.Options, options);
            }

            return changed;
        }

        return false;
    }

	/// <summary>
	/// Copies the application settings into the editing configuration and saves it along with
	/// DurationSettings; nothing is saved when no wrapper exists.
	/// </summary>
	internal static unsafe void SaveEditingSettings(CEditingProxy* proxy, AppSettings* setting)
    {
        if (WPFHost._editingWrapper != null)
        {
            EditingSection section = EditingSolution.Configuration.Editing;
            // The first int picks the tooltip mode: 0, 1 and 2 map to none, short and full; any
            // other value leaves the saved mode unchanged.
            if (*(int*)setting == 0)
            {
                section.ToolTipsDisplay = ToolTipShowType.NoTips;
            }

            if (*(int*)setting == 1)
            {
                section.ToolTipsDisplay = ToolTipShowType.ShortTips;
            }

            if (*(int*)setting == 2)
            {
                section.ToolTipsDisplay = ToolTipShowType.FullTips;
            }

            // The int at offset 4 picks the picture format from the codes 2, 3, 4, 7 and 11 shown
            // here; any other code leaves the saved format unchanged.
            if (*(int*)((nint)setting + 4) == 2)
            {
                section.SavePictureFormat = SavedPictureFormat.Tiff;
            }

            if (*(int*)((nint)setting + 4) == 3)
            {
                section.SavePictureFormat = SavedPictureFormat.Png;
            }

            if (*(int*)((nint)setting + 4) == 4)
            {
                section.SavePictureFormat = SavedPictureFormat.Bmp;
            }

            if (*(int*)((nint)setting + 4) == 7)
            {
                section.SavePictureFormat = SavedPictureFormat.Jpeg;
            }

            if (*(int*)((nint)setting + 4) == 11)
            {
                section.SavePictureFormat = SavedPictureFormat.Jpeg2000;
            }

            // The save directory is a wide string at offset 12, read inline or through its pointer
            // by the capacity rule.
            std.NativeString* directory = (std.NativeString*)((nint)setting + 12);
            char* directoryChars;
            if (8U <= (uint)*(int*)((nint)directory + 20))
            {
                directoryChars = (char*)*(int*)directory;
            }
            else
            {
                directoryChars = (char*)directory;
            }

            section.SavePictureDirectory = new string(directoryChars);
            // Duration settings are saved before the main configuration.
            DurationSettings.Instance.Save();
            EditingSolution.Configuration.Save();
        }
    }

	/// <summary>
	/// Reads the native block with the same layout GetEditingLoadInfo writes and hands it to the
	/// wrapper as the active title; unlike NotifySettingChanged, chapters and title type are
	/// converted too, and nothing is written back.
	/// </summary>
	internal static unsafe void NotifyActiveEditing(CEditingProxy* proxy, EditingInfo* info, [MarshalAs(UnmanagedType.U1)] bool isLoad)
    {
        if (WPFHost._editingWrapper != null)
        {
            TitleLoadInfo loadInfo = new TitleLoadInfo();
            loadInfo.TitleId = *(int*)info;
            std.NativeString* neeString = (std.NativeString*)((nint)info + 4);
            char* neeStream;
            if (8U <= (uint)*(int*)((nint)neeString + 20))
            {
                neeStream = (char*)*(int*)neeString;
            }
            else
            {
                neeStream = (char*)neeString;
            }

            loadInfo.NEEStream = new string(neeStream);
            std.NativeString* nvString = (std.NativeString*)((nint)info + 32);
            char* nvStream;
            if (8U <= (uint)*(int*)((nint)nvString + 20))
            {
                nvStream = (char*)*(int*)nvString;
            }
            else
            {
                nvStream = (char*)nvString;
            }

            loadInfo.NVStream = new string(nvStream);
            loadInfo.Chapters = new List<TitleChapter>();
            loadInfo.Options = new TitleOptions();
            WPFHost.TransEditingChapters((std.g*)((nint)info + 60), loadInfo.Chapters);
            WPFHost.TransEditingOptions((EditingOptions*)((nint)info + 72), loadInfo.Options);
            // The raw int at offset 128 is taken as an EditingTitleType before conversion to the
            // managed type.
            loadInfo.Type = WPFHost.TransEditingTitleType((EditingTitleType)(*(int*)((nint)info + 128)));
            WPFHost._editingWrapper.NotifyActiveEditing(loadInfo, isLoad);
        }
    }

	/// <summary>
	/// Both option blocks are copied into new managed objects, so changes made in the dialog do not
	/// reach the native blocks; true is returned when no wrapper exists.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PopupMovieOptionsDialog(CEditingProxy* proxy, EditingOptions* projectSettings, EditingOptions* titleSettings)
    {
        if (WPFHost._editingWrapper != null)
        {
            TitleOptions projectOptions = new TitleOptions();
            TitleOptions titleOptions = new TitleOptions();
            WPFHost.TransEditingOptions(projectSettings, projectOptions);
            WPFHost.TransEditingOptions(titleSettings, titleOptions);
            return WPFHost._editingWrapper.PopupMovieOptionsDlg(projectOptions, titleOptions);
        }

        return true;
    }

	internal static unsafe void ShowAboutDialog(CEditingProxy* proxy)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.ShowAboutDialog();
        }
    }

	/// <summary>
	/// The first collection queues finalizers, the wait lets them run, and the second collection
	/// reclaims objects those finalizers released; this runs whether or not a wrapper exists.
	/// </summary>
	internal static unsafe void CollectGarbage(CEditingProxy* proxy)
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
    }

	internal static unsafe void ShowProgressDialog(CEditingProxy* proxy, [MarshalAs(UnmanagedType.U1)] bool isCancelEnabled)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.ShowProgressDialog(isCancelEnabled);
        }
    }

	internal static unsafe void CloseProgressDialog(CEditingProxy* proxy)
    {
        if (WPFHost._editingWrapper != null)
        {
            WPFHost._editingWrapper.CloseProgressDialog();
        }
    }

	/// <summary>
	/// Any exception from the import is caught and dropped, so the caller gets no sign of failure.
	/// </summary>
	internal static unsafe void ImportAvchdDisk(CEditingProxy* proxy, int type, int diskid)
    {
        if (WPFHost._editingWrapper != null)
        {
            try
            {
                WPFHost._editingWrapper.ImportAVCHD(type, diskid);
            }
            catch (Exception)
            {
            }
        }
    }

	/// <summary>
	/// The pointer that hv returns is read as a zero-terminated string; false comes back both for a
	/// folder that is not shared and for any exception, so the two cannot be told apart.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckSharedFolderNonRecursive(CEditingProxy* proxy, std.NativeString* folderPath)
    {
        string folder = null;
        if (WPFHost._editingWrapper != null)
        {
            try
            {
                folder = new string(hv(folderPath));
                return TagManager.CheckSharedFolder(folder, false);
            }
            catch (Exception)
            {
                return false;
            }
        }

        return false;
    }

	/// <summary>
	/// Same as the non-recursive check but passes true for the recursive search.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckSharedFolderRecursive(CEditingProxy* proxy, std.NativeString* folderPath)
    {
        string folder = null;
        if (WPFHost._editingWrapper != null)
        {
            try
            {
                folder = new string(hv(folderPath));
                return TagManager.CheckSharedFolder(folder, true);
            }
            catch (Exception)
            {
                return false;
            }
        }

        return false;
    }

	/// <summary>
	/// Replaces the native string's contents with the compressed text in place; an exception during
	/// conversion or compression returns false before MarshalString runs, so the string is left as
	/// it was.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CompressStringToStream(CEditingProxy* proxy, std.NativeString* stream)
    {
        string compressed;
        string source = null;
        compressed = null;
        if (WPFHost._editingWrapper != null)
        {
            try
            {
                source = new string(hv(stream));
                compressed = Compression.CompressString(source);
                WPFHost.MarshalString(compressed, stream);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        return false;
    }

	/// <summary>
	/// These asset-manager calls do not check for the editing wrapper; they go straight to
	/// MediaAssetManager.Instant.
	/// </summary>
	internal static unsafe void CancelAssetAdding(CEditingProxy* proxy)
    {
        MediaAssetManager.Instant.CancelAsync();
    }

	internal static unsafe void PauseAddingFiles(CEditingProxy* proxy)
    {
        MediaAssetManager.Instant.PauseAddingFiles();
    }

	internal static unsafe void ContinueAddingFiles(CEditingProxy* proxy)
    {
        MediaAssetManager.Instant.ContinueAddingFiles();
    }

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAddingFiles(CEditingProxy* proxy)
    {
        return MediaAssetManager.Instant.IsAddingFiles();
    }

	/// <summary>
	/// A null listener is ignored, so an earlier one stays set.
	/// </summary>
	internal static unsafe void SetExternalRequestListener(CEditingProxy* proxy, IExteranlRequestNotify* pExternalRequest)
    {
        if (pExternalRequest != null)
        {
            WPFHost._externalRequestNotify = pExternalRequest;
        }
    }

	/// <summary>
	/// No wrapper check guards this call, so the editing wrapper must exist before it is made.
	/// </summary>
	internal static unsafe void PlayEditing(CEditingProxy* proxy)
    {
        WPFHost._editingWrapper.Play();
    }

	/// <summary>
	/// Calls the wrapper directly, without the null check PauseEditing has, so the wrapper must
	/// exist.
	/// </summary>
	internal static unsafe void PauseEditingProxy(CEditingProxy* proxy)
    {
        WPFHost._editingWrapper.Pause();
    }

	/// <summary>
	/// For example, capacity 15 frees the heap buffer the first word points to, while capacity 7
	/// frees nothing; either way the string ends empty, with capacity 7 and length 0.
	/// </summary>
	internal static unsafe void ResetStdString(std.NativeString* str)
    {
        if (8U <= (uint)*(int*)((nint)str + 20))
        {
            delete((void*)*(int*)str);
        }

        *(int*)((nint)str + 20) = 7;
        *(int*)((nint)str + 16) = 0;
        *(short*)str = 0;
    }

	/// <summary>
	/// Counts characters up to the zero terminator and passes the pointer and count on to hu; an
	/// empty string gives count 0 without the loop running.
	/// </summary>
	internal static unsafe std.NativeString* AssignCString(std.NativeString* str, char* _Ptr)
    {
        char* end = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                end = (char*)((nint)end + 2);
            } while (*(short*)end != 0);
        }

        // The byte distance is halved to get UTF-16 units: for "abc" the end is 6 bytes further,
        // so the length is 3.
        uint length = (uint)(int)((nint)end - (nint)_Ptr >> 1);
        return hu(str, _Ptr, length);
    }

	internal static unsafe void ReleaseStringVector(std.u* vector)
    {
        ReleaseVector(vector);
    }

	/// <summary>
	/// Appends a copy of _Val at the end of a block of 28-byte strings whose first word is the
	/// start, second the end of used slots and third the end of storage; id is called first when no
	/// slot is free.
	/// </summary>
	internal static unsafe void GrowAndInsertString(std.u* vector, std.NativeString* _Val)
    {
        uint last = (uint)*(int*)((nint)vector + 4);
        bool insideVector;
        // True only when _Val lies in [start, end), meaning the value to copy is itself an element
        // of this block.
        if (!((nuint)(nint)_Val >= last) && !((uint)*(int*)vector > (nuint)(nint)_Val))
        {
            insideVector = true;
        }
        else
        {
            insideVector = false;
        }

        if (insideVector)
        {
            // The element index is kept rather than the pointer, so the source is found again from
            // the start word read after id returns; for example _Val at start+56 gives index 2 and
            // source start+56 of the current block.
            uint index = (uint)(int)(((nint)_Val - *(int*)vector) / 28);
            if ((int)last == *(int*)((nint)vector + 8))
            {
                id(vector, 1U);
            }

            // The new element is built at the address in the end word, and that word then moves on
            // by one 28-byte slot.
            ConstructStringInPlace((std.NativeRecordE*)((nint)vector + 12), (std.NativeString*)*(int*)((nint)vector + 4), (std.NativeString*)((int)(index * 28U) + *(int*)vector));
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 28;
        }
        else
        {
            // _Val lies outside the block, so it is copied from its own address after any call to
            // id.
            if ((int)last == *(int*)((nint)vector + 8))
            {
                id(vector, 1U);
            }

            ConstructStringValue((std.NativeRecordE*)((nint)vector + 12), (std.NativeString*)*(int*)((nint)vector + 4), _Val);
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 28;
        }
    }

	/// <summary>
	/// Compares only the first word of each value and returns true when they differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqualsKey(std.k* self, std.k* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

	/// <summary>
	/// Moves _Right into str and leaves _Right as an empty inline string; moving a string onto
	/// itself does nothing.
	/// </summary>
	internal static unsafe std.NativeString* MoveAssignString(std.NativeString* str, std.NativeString* _Right)
    {
        if (str != _Right)
        {
            if (8U <= (uint)*(int*)((nint)str + 20))
            {
                delete((void*)*(int*)str);
            }

            *(int*)((nint)str + 20) = 7;
            *(int*)((nint)str + 16) = 0;
            *(short*)str = 0;
            // An inline source is copied byte for byte with its terminator: length 3 gives 3*2+2 =
            // 8 bytes.
            if ((uint)*(int*)((nint)_Right + 20) < 8U)
            {
                memmove((void*)str, (void*)_Right, (uint)(*(int*)((nint)_Right + 16) * 2 + 2));
            }
            else
            {
                *(int*)str = *(int*)_Right;
                *(int*)_Right = 0;
            }

            *(int*)((nint)str + 16) = *(int*)((nint)_Right + 16);
            *(int*)((nint)str + 20) = *(int*)((nint)_Right + 20);
            *(int*)((nint)_Right + 20) = 7;
            *(int*)((nint)_Right + 16) = 0;
            *(short*)_Right = 0;
        }

        return str;
    }

	/// <summary>
	/// The count argument is ignored; the node is freed with one delete.
	/// </summary>
	internal static unsafe void DeallocateNode(std.am* allocator, std.al._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

	/// <summary>
	/// When the first word is set, ReleaseContainerBase runs, each 28-byte string from start to end
	/// is emptied, and the block is freed; all three words are then zeroed, so a second call finds
	/// the first word 0 and only zeroes again.
	/// </summary>
	internal static unsafe void ReleaseVector(std.u* vector)
    {
        if (*(int*)vector != 0)
        {
            ReleaseContainerBase((std._Container_base0*)vector);
            std.NativeString* last = (std.NativeString*)*(int*)((nint)vector + 4);
            std.NativeString* current = (std.NativeString*)*(int*)vector;
            if (current != last)
            {
                std.NativeRecordE* allocator = (std.NativeRecordE*)((nint)vector + 12);
                do
                {
                    DestroyStringAh(allocator, current);
                    current = (std.NativeString*)((nint)current + 28);
                } while (current != last);
            }

            delete((void*)*(int*)vector);
        }

        *(int*)vector = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
    }

	/// <summary>
	/// Frees a whole subtree: it recurses into the child at offset 8 and walks the child at offset
	/// 0 in a loop, so recursion follows one side only; a nonzero byte at offset 41 marks the node
	/// where descent stops.
	/// </summary>
	internal static unsafe void EraseTree(std.v* tree, std.at._Node* _Rootnode)
    {
        std.at._Node* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 41) == 0)
        {
            std.ax* allocator = (std.ax*)((nint)tree + 13);
            do
            {
                EraseTree(tree, (std.at._Node*)*(int*)((nint)node + 8));
                node = (std.at._Node*)*(int*)node;
                // The string value at offset 12 of the current node is emptied and the node freed
                // only after its next node has been read.
                DestroyStringValue(allocator, (std.NativeString*)((nint)_Rootnode + 12));
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 41) == 0);
        }
    }

	/// <summary>
	/// Reads the head-node pointer at offset 4 of the tree and returns the address of that head's
	/// field at offset 4.
	/// </summary>
	internal static unsafe std.at._Node** GetRootPointer(std.v* tree)
    {
        return (std.at._Node**)(*(int*)((nint)tree + 4) + 4);
    }

	/// <summary>
	/// True when _Ptr lies in [start, start + length*2); for example with length 5 a pointer at
	/// start+8 is inside, start+10 (the terminator) is not, and null is always false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsInStringBuffer(std.NativeString* str, char* _Ptr)
    {
        if (_Ptr != null)
        {
            char* end;
            char* start;
            uint capacity = (uint)*(int*)((nint)str + 20);
            if (8U <= capacity)
            {
                start = (char*)*(int*)str;
            }
            else
            {
                start = (char*)str;
            }

            if ((nuint)(nint)_Ptr >= (nuint)(nint)start)
            {
                if (8U <= capacity)
                {
                    end = (char*)*(int*)str;
                }
                else
                {
                    end = (char*)str;
                }

                if ((nuint)(*(int*)((nint)str + 16) * 2 + (nint)end) > (nuint)(nint)_Ptr)
                {
                    return true;
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Despite its name, empties each 28-byte string in [_First, _Last) and frees no block or slot.
	/// </summary>
	internal static unsafe void RangeInsertNodes(std.u* vector, std.NativeString* _First, std.NativeString* _Last)
    {
        std.NativeString* current = _First;
        if (_First != _Last)
        {
            std.NativeRecordE* allocator = (std.NativeRecordE*)((nint)vector + 12);
            do
            {
                DestroyStringAh(allocator, current);
                current = (std.NativeString*)((nint)current + 28);
            } while (current != _Last);
        }
    }

	/// <summary>
	/// The count argument is ignored; one delete frees the node.
	/// </summary>
	internal static unsafe void DeallocateStringNode(std.NativeRecordE* allocator, std.NativeString* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

	internal static unsafe std.at._Node** ToNodePointer(std.at._Node* _Pnode)
    {
        return (std.at._Node**)_Pnode;
    }

	internal static unsafe std.at._Node** GetHeadPointer(std.at._Node* _Pnode)
    {
        return (std.at._Node**)((nint)_Pnode + 4);
    }

	internal static unsafe void DeallocateAvNode(std.av* allocator, std.at._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

	internal static unsafe void DeallocateArNode(std.aw* allocator, std.ar._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

	/// <summary>
	/// Passes the result of jo straight to jh together with false, and gives back the caller's
	/// result buffer.
	/// </summary>
	internal static unsafe std.ay* InsertMapValue(std.v* tree, std.ay* result, std.NativeString* _Val)
    {
        jh(tree, result, jo((std.au*)tree, _Val), false);
        return result;
    }

	/// <summary>
	/// The chapter at offset 8 of the node has its wide string emptied by the same capacity rule;
	/// the node itself is not freed.
	/// </summary>
	internal static unsafe void DestroyNodeValue(std.am* _Alval, std.al._Node* _Pdest)
    {
        EditingChapter* chapter = (EditingChapter*)((nint)_Pdest + 8);
        EditingChapter* capacity = (EditingChapter*)((nint)chapter + 20);
        if (8U <= (uint)*(int*)capacity)
        {
            delete((void*)*(int*)chapter);
        }

        *(int*)capacity = 7;
        *(int*)((nint)chapter + 16) = 0;
        *(short*)chapter = 0;
    }

	/// <summary>
	/// A null destination is treated as done and nothing is written; otherwise the destination is
	/// first made an empty inline string so hu starts from a valid state.
	/// </summary>
	internal static unsafe void ConstructStringInPlace(std.NativeRecordE* _Alval, std.NativeString* _Pdest, std.NativeString* _Src)
    {
        std.NativeString* target = _Pdest;
        bool constructed = false;

        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)((nint)_Pdest + 20) = 7;
            *(int*)((nint)_Pdest + 16) = 0;
            *(short*)_Pdest = 0;
            // hu is given start 0 and uint.MaxValue as count, so the whole source is taken.
            hu(_Pdest, _Src, 0U, uint.MaxValue);
            constructed = true;
        }

        finally
        {
            // Reached only when hu threw; the two-argument delete it calls has an empty body.
            if (!constructed)
            {
                delete((void*)target, (void*)_Pdest);
            }
        }
    }

	/// <summary>
	/// Same steps as ConstructStringInPlace; the untouched destination address is kept in place for
	/// the cleanup call.
	/// </summary>
	internal static unsafe void ConstructStringValue(std.NativeRecordE* _Alval, std.NativeString* _Pdest, std.NativeString* _Src)
    {
        std.NativeString* target;
        void* place = (void*)_Pdest;
        target = _Pdest;
        bool constructed = false;

        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)((nint)_Pdest + 20) = 7;
            *(int*)((nint)_Pdest + 16) = 0;
            *(short*)_Pdest = 0;
            hu(_Pdest, _Src, 0U, uint.MaxValue);
            constructed = true;
        }

        finally
        {
            if (!constructed)
            {
                delete((void*)target, place);
            }
        }
    }

	/// <summary>
	/// Empties the string by the capacity rule; the memory holding the string object itself stays.
	/// </summary>
	internal static unsafe void DestroyStringValue(std.ax* _Alval, std.NativeString* _Pdest)
    {
        if (8U <= (uint)*(int*)((nint)_Pdest + 20))
        {
            delete((void*)*(int*)_Pdest);
        }

        *(int*)((nint)_Pdest + 20) = 7;
        *(int*)((nint)_Pdest + 16) = 0;
        *(short*)_Pdest = 0;
    }

	/// <summary>
	/// All the work is done by jp.
	/// </summary>
	internal static unsafe void AssignChapter(std.NativeRecordB* _Alval, EditingChapter* _Pdest, EditingChapter* _Src)
    {
        jp(_Pdest, _Src);
    }

	/// <summary>
	/// Passes the allocator at offset 12 of the container and a default iterator tag to jt.
	/// </summary>
	internal static unsafe std.NativeString* FindStringRange(std.u* vector, std.NativeString* _First, std.NativeString* _Last, std.NativeString* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return jt(_First, _Last, _Ptr, (std.NativeRecordE*)((nint)vector + 12), 0, tag);
    }

	/// <summary>
	/// Same construction steps as ConstructStringValue, for the allocator type used by the tree
	/// helpers.
	/// </summary>
	internal static unsafe void ConstructStringCopy(std.ax* _Alval, std.NativeString* _Pdest, std.NativeString* _Src)
    {
        std.NativeString* target;
        void* place = (void*)_Pdest;
        target = _Pdest;
        bool constructed = false;

        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)((nint)_Pdest + 20) = 7;
            *(int*)((nint)_Pdest + 16) = 0;
            *(short*)_Pdest = 0;
            hu(_Pdest, _Src, 0U, uint.MaxValue);
            constructed = true;
        }

        finally
        {
            if (!constructed)
            {
                delete((void*)target, place);
            }
        }
    }

	/// <summary>
	/// Picks the right string's characters by its capacity rule, compares the whole left string
	/// with them through jr, and returns true only when jr is negative.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringLess(std.ba* comparer, std.NativeString* _Left, std.NativeString* _Right)
    {
        char* rightChars;
        uint rightLength = (uint)*(int*)((nint)_Right + 16);
        if (8U <= (uint)*(int*)((nint)_Right + 20))
        {
            rightChars = (char*)*(int*)_Right;
        }
        else
        {
            rightChars = (char*)_Right;
        }

        return jr(_Left, 0U, (uint)*(int*)((nint)_Left + 16), rightChars, rightLength) < 0;
    }

	/// <summary>
	/// Returns the byte at offset 40 of a node; EraseTree stops at the byte one past it, at offset
	/// 41.
	/// </summary>
	internal static unsafe sbyte* NodeNilFlagPointer(std.at._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 40);
    }

	/// <summary>
	/// Same construction steps as ConstructStringCopy, keeping only _Pdest as the cleanup argument.
	/// </summary>
	internal static unsafe void ConstructStringSafe(std.ax* _Alval, std.NativeString* _Pdest, std.NativeString* _Src)
    {
        std.NativeString* target = _Pdest;
        bool constructed = false;

        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)((nint)_Pdest + 20) = 7;
            *(int*)((nint)_Pdest + 16) = 0;
            *(short*)_Pdest = 0;
            hu(_Pdest, _Src, 0U, uint.MaxValue);
            constructed = true;
        }

        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)_Pdest);
            }
        }
    }

	/// <summary>
	/// Empties a string by the capacity rule; used by ReleaseVector and RangeInsertNodes for each
	/// 28-byte element.
	/// </summary>
	internal static unsafe void DestroyStringAh(std.NativeRecordE* _Alval, std.NativeString* _Pdest)
    {
        if (8U <= (uint)*(int*)((nint)_Pdest + 20))
        {
            delete((void*)*(int*)_Pdest);
        }

        *(int*)((nint)_Pdest + 20) = 7;
        *(int*)((nint)_Pdest + 16) = 0;
        *(short*)_Pdest = 0;
    }

	/// <summary>
	/// Unlike the other construct helpers this moves rather than copies, so _Src is left as an
	/// empty inline string.
	/// </summary>
	internal static unsafe void ConstructStringFromValue(std.NativeRecordE* _Alval, std.NativeString* _Pdest, std.NativeString* _Src)
    {
        std.NativeString* target = _Pdest;
        bool constructed = false;

        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)((nint)_Pdest + 20) = 7;
            *(int*)((nint)_Pdest + 16) = 0;
            *(short*)_Pdest = 0;
            MoveAssignString(_Pdest, _Src);
            constructed = true;
        }

        finally
        {
            if (!constructed)
            {
                delete((void*)target, (void*)_Pdest);
            }
        }
    }

	/// <summary>
	/// All the work is done by jz on the same pointer.
	/// </summary>
	internal static unsafe void ClearBr(std.bn* self)
    {
        jz((std.br*)self);
    }

	internal static unsafe void ClearBu(std.bo* self)
    {
        ka((std.bu*)self);
    }

	/// <summary>
	/// Frees the block at the first word without touching any elements, then zeroes the three words
	/// even when the block was already empty.
	/// </summary>
	internal static unsafe void ClearBp(std.bp* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseContainerBase((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }

        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

	/// <summary>
	/// Frees the pointer at offset 4 but leaves the stale value in the field.
	/// </summary>
	internal static unsafe void FreeBuffer1(std.cc* self)
    {
        delete((void*)*(int*)((nint)self + 4));
    }

	internal static unsafe void FreeBuffer2(std.ch* self)
    {
        delete((void*)*(int*)((nint)self + 4));
    }

	internal static unsafe std.cb._Node** ToCbNodePointer(std.cb._Node* _Pnode)
    {
        return (std.cb._Node**)_Pnode;
    }

	internal static unsafe void DeallocateCbNode(std.ci* allocator, std.cb._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

	internal static unsafe std.cg._Node** ToCgNodePointer(std.cg._Node* _Pnode)
    {
        return (std.cg._Node**)_Pnode;
    }

	internal static unsafe void DeallocateCgNode(std.ck* allocator, std.cg._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

	/// <summary>
	/// Nodes of this tree kind keep their value from offset 12 up to 44, so their two flag bytes
	/// sit at 44 and 45, four bytes later than in EraseTree's nodes.
	/// </summary>
	internal static unsafe sbyte* NodeColorCb(std.cb._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 44);
    }

	internal static unsafe sbyte* NodeIsNilCb(std.cb._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 45);
    }

	/// <summary>
	/// Returns the link field at offset 4; EraseTreeBr walks the links at offsets 0 and 8 instead.
	/// </summary>
	internal static unsafe std.cb._Node** LeftCb(std.cb._Node* _Pnode)
    {
        return (std.cb._Node**)((nint)_Pnode + 4);
    }

	internal static unsafe std.cb._Node** RightCb(std.cb._Node* _Pnode)
    {
        return (std.cb._Node**)((nint)_Pnode + 8);
    }

	internal static unsafe std.bt* ValueCb(std.cb._Node* _Pnode)
    {
        return (std.bt*)((nint)_Pnode + 12);
    }

	internal static unsafe sbyte* NodeColorCg(std.cg._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 44);
    }

	internal static unsafe sbyte* NodeIsNilCg(std.cg._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 45);
    }

	internal static unsafe std.cg._Node** LeftCg(std.cg._Node* _Pnode)
    {
        return (std.cg._Node**)((nint)_Pnode + 4);
    }

	internal static unsafe std.cg._Node** RightCg(std.cg._Node* _Pnode)
    {
        return (std.cg._Node**)((nint)_Pnode + 8);
    }

	internal static unsafe std.bw* ValueCg(std.cg._Node* _Pnode)
    {
        return (std.bw*)((nint)_Pnode + 12);
    }

	/// <summary>
	/// Frees the subtree the same way as EraseTree, but a nonzero byte at offset 45 stops descent
	/// and each value is released by DestroyBx.
	/// </summary>
	internal static unsafe void EraseTreeBr(std.br* tree, std.cb._Node* _Rootnode)
    {
        std.cb._Node* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 45) == 0)
        {
            std.NativeRecordF* allocator = (std.NativeRecordF*)((nint)tree + 13);
            do
            {
                EraseTreeBr(tree, (std.cb._Node*)*(int*)((nint)node + 8));
                node = (std.cb._Node*)*(int*)node;
                DestroyBx(allocator, (std.bt*)((nint)_Rootnode + 12));
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 45) == 0);
        }
    }

	/// <summary>
	/// Reads the head pointer at offset 4 of the tree and returns the address of the head's field
	/// at offset 4.
	/// </summary>
	internal static unsafe std.cb._Node** RootPointerBr(std.br* tree)
    {
        return (std.cb._Node**)(*(int*)((nint)tree + 4) + 4);
    }

	/// <summary>
	/// Same walk as EraseTreeBr for the other node kind, releasing each value with DestroyCd.
	/// </summary>
	internal static unsafe void EraseTreeBu(std.bu* tree, std.cg._Node* _Rootnode)
    {
        std.cg._Node* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 45) == 0)
        {
            std.NativeRecordG* allocator = (std.NativeRecordG*)((nint)tree + 13);
            do
            {
                EraseTreeBu(tree, (std.cg._Node*)*(int*)((nint)node + 8));
                node = (std.cg._Node*)*(int*)node;
                DestroyCd(allocator, (std.bw*)((nint)_Rootnode + 12));
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 45) == 0);
        }
    }

	internal static unsafe std.cg._Node** RootPointerBu(std.bu* tree)
    {
        return (std.cg._Node**)(*(int*)((nint)tree + 4) + 4);
    }

	internal static unsafe void SwapChars(sbyte* _Left, sbyte* _Right)
    {
        sbyte saved = *_Left;
        *_Left = *_Right;
        *_Right = saved;
    }

	internal static unsafe std.bt* ReturnSameBt(std.bt* _Val)
    {
        return _Val;
    }

	/// <summary>
	/// The wide string sits at the start of the value, with its capacity at offset 20.
	/// </summary>
	internal static unsafe void DestroyBx(std.NativeRecordF* _Alval, std.bt* _Pdest)
    {
        std.bt* capacity = (std.bt*)((nint)_Pdest + 20);
        if (8U <= (uint)*(int*)capacity)
        {
            delete((void*)*(int*)_Pdest);
        }

        *(int*)capacity = 7;
        *(int*)((nint)_Pdest + 16) = 0;
        *(short*)_Pdest = 0;
    }

	internal static unsafe std.bw* ReturnSameBw(std.bw* _Val)
    {
        return _Val;
    }

	/// <summary>
	/// The wide string starts at offset 4 of the value; the first 4 bytes are left untouched.
	/// </summary>
	internal static unsafe void DestroyCd(std.NativeRecordG* _Alval, std.bw* _Pdest)
    {
        std.NativeString* str = (std.NativeString*)((nint)_Pdest + 4);
        if (8U <= (uint)*(int*)((nint)str + 20))
        {
            delete((void*)*(int*)str);
        }

        *(int*)((nint)str + 20) = 7;
        *(int*)((nint)str + 16) = 0;
        *(short*)str = 0;
    }

	/// <summary>
	/// Same release steps as ClearBp; ClearR2, ClearQ and ClearQ2 below repeat them exactly.
	/// </summary>
	internal static unsafe void ClearR(std.r* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseContainerBase((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }

        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

	/// <summary>
	/// Returns true when the first words differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualsJ(std.j* self, std.j* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

	internal static unsafe void ClearR2(std.r* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseContainerBase((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }

        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

	internal static unsafe void ClearQ(std.q* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseContainerBase((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }

        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

	/// <summary>
	/// Returns true when the first words differ, the same test as EqualsJ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualsI(std.i* self, std.i* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

	internal static unsafe void ClearQ2(std.q* self)
    {
        if (*(int*)self != 0)
        {
            ReleaseContainerBase((std._Container_base0*)self);
            delete((void*)*(int*)self);
        }

        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }

	/// <summary>
	/// Passes the allocator at offset 12 and a default tag on to me.
	/// </summary>
	internal static unsafe MediaInfo.SlideShowSegment* FindSlideShowRange(std.q* vector, std.i _First, std.i _Last, MediaInfo.SlideShowSegment* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return me(_First, _Last, _Ptr, (std.NativeRecordC*)((nint)vector + 12), tag);
    }

	/// <summary>
	/// Passes the allocator at offset 12 and a default tag on to mf.
	/// </summary>
	internal static unsafe int* FindIntRange(std.r* vector, std.j _First, std.j _Last, int* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return mf(_First, _Last, _Ptr, (std.NativeRecordD*)((nint)vector + 12), tag);
    }

	/// <summary>
	/// Copies one int into the destination; a null destination writes nothing and counts as done.
	/// </summary>
	internal static unsafe void ConstructIntAt(std.NativeRecordD* _Alval, int* _Pdest, int* _Src)
    {
        int* target;
        void* place = (void*)_Pdest;
        target = _Pdest;
        bool constructed = false;

        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *_Pdest = *_Src;
            constructed = true;
        }

        finally
        {
            if (!constructed)
            {
                delete((void*)target, place);
            }
        }
    }

    /// <summary>
    /// uint.MaxValue in either reason field is taken as the not-entered sentinel. Trace: a dllmain
    /// reason of MaxValue returns true; a vcclrit reason other than MaxValue returns true;
    /// otherwise the result is true only when the dllmain reason is neither 0 nor 1, so reason 1
    /// gives false and 3 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeShutdown()
    {
        int dllMainEntered;
        int vcclritEntered;
        int otherReason;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            dllMainEntered = 0;
        }
        else
        {
            dllMainEntered = 1;
        }

        if (dllMainEntered == 0)
        {
            return true;
        }

        if (__native_vcclrit_reason == uint.MaxValue)
        {
            vcclritEntered = 0;
        }
        else
        {
            vcclritEntered = 1;
        }

        if (vcclritEntered != 0)
        {
            return true;
        }

        if (__native_dllmain_reason != 1U && __native_dllmain_reason != 0U)
        {
            otherReason = 1;
        }
        else
        {
            otherReason = 0;
        }

        return otherReason != 0;
    }

	/// <summary>
	/// Always throws, putting the first exception and the one raised while handling it into a
	/// single load exception.
	/// </summary>
	internal static void ThrowNestedLoadError(Exception innerException, Exception nestedException)
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

	/// <summary>
	/// Always throws; it never returns to the caller.
	/// </summary>
	internal static void ThrowModuleLoadError(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

	internal static void ThrowModuleLoadError(string errorMessage, Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

	/// <summary>
	/// Registers handler with the module uninitializer; OnUnloadRegistrationFailure uses it for
	/// OnModuleUnload.
	/// </summary>
	internal static void AddUnloadHandler(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads the 16 native GUID bytes as one 4-byte field, two 2-byte fields and eight single
    /// bytes, the order the Guid constructor takes.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Guid ToGuid(_GUID* guid)
    {
        Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
        return result;
    }

    /// <summary>
    /// The cookie is ignored and 0 is always returned.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true when mq() holds with eu clear, or when
    /// mr() holds with ew clear and the startup state is 0.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunCleanup()
    {
        int result;
        if (mq() && !eu || mr() && !ew && (int)__native_startup_state == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result != 0;
    }

	/// <summary>
	/// Returns ev unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetEvFlag()
    {
        return ev;
    }

	internal static void ResetUnloadEnabledFlag()
    {
        UnloadEnabledFlag = 0;
    }

	internal static void ResetUnloadGuardFlag()
    {
        UnloadGuardFlag = 0;
    }

	internal static void ResetEditingActiveFlag()
    {
        EditingActiveFlag = false;
    }

	internal static void ResetInitProgressState()
    {
        InitProgressState = 0;
    }

	internal static void ResetUnloadProgressState()
    {
        UnloadProgressState = 0;
    }

	internal static void ResetExitProgressState()
    {
        ExitProgressState = 0;
    }

	internal static void ResetLoadProgressState()
    {
        LoadProgressState = 0;
    }

    /// <summary>
    /// Stores the failure message in the handle slot at support, then calls mu.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void NotifyAppDomainLoadFailure(b.LanguageSupport* support)
    {
        SetHandleTarget((HandleSlot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        mu();
    }

    /// <summary>
    /// Stores the registration failure message first, so it is there if a later step reads the
    /// slot, then registers OnModuleUnload.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void OnUnloadRegistrationFailure(b.LanguageSupport* support)
    {
        SetHandleTarget((HandleSlot*)support, "The C++ module failed to load during registration for the unload events.\n");
        AddUnloadHandler(new EventHandler(OnModuleUnload));
    }

    [SecurityCritical]
    internal static void OnAppExit()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callbacks, clears eu, calls _cexit and marks the startup state uninitialized
    /// only while fa is set, then clears ew; the cookie is ignored and 0 is returned.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int ExitCallback(void* cookie)
    {
        _exit_callback();
        eu = false;
        if (fa)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            fa = false;
        }

        ew = false;
        return 0;
    }

	/// <summary>
	/// Works at most once: UnloadEnabledFlag must be nonzero and the Exchange must find the guard
	/// still 0, so later unload events find it 1 and return.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [PrePrepareMethod]
    internal static void OnModuleUnload(object source, EventArgs arguments)
    {
        if (UnloadEnabledFlag != 0 && Interlocked.Exchange(ref UnloadGuardFlag, 1) == 0)
        {
            // The decrement result is taken before the exit callbacks run, so nl runs only for the
            // call that took ex to 0.
            bool lastReference = Interlocked.Decrement(ref ex) == 0;
            OnAppExit();
            if (lastReference)
            {
                nl();
            }
        }
    }

	/// <summary>
	/// Repeats the unload steps for a failed load; an exception raised here is rethrown with the
	/// original failure as inner, and the bare catch covers throws that are not Exception objects.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void HandleUnloadException(b.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref ex) == 0;
            OnAppExit();
            if (lastReference)
            {
                nl();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedLoadError(innerException, nestedException);
        }
        catch
        {
            ThrowNestedLoadError(innerException, null);
        }
    }

    /// <summary>
    /// Treats support as a handle slot, fills it through AllocHandle, and returns the same pointer.
    /// </summary>
    [SecurityCritical]
    internal static unsafe b.LanguageSupport* AllocLanguageHandle(b.LanguageSupport* support)
    {
        AllocHandle((HandleSlot*)support);
        return support;
    }

    /// <summary>
    /// Treats support as a handle slot and frees its handle.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void FreeLanguageHandle(b.LanguageSupport* support)
    {
        FreeHandle((HandleSlot*)support);
    }

    /// <summary>
    /// The message is stored first so that any failure is reported with it by ThrowModuleLoadError.
    /// ex is raised inside a finally block of a constrained region, which a thread abort cannot
    /// break into, and counted is set there with it, so the catch blocks undo the count only when
    /// it was taken.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void InitializeModuleChecked(b.LanguageSupport* support)
    {
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((HandleSlot*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }

            finally
            {
                Interlocked.Increment(ref ex);
                counted = true;
            }

            ni(support);
        }

        catch (Exception exception)
        {
            if (counted)
            {
                HandleUnloadException(support, exception);
            }

            // Always rethrows as a module load error with the stored message; if
            // HandleUnloadException throws first, its nested error escapes instead.
            ThrowModuleLoadError(GetHandleTarget((HandleSlot*)support), exception);
        }

        catch
        {
            if (counted)
            {
                HandleUnloadException(support, null);
            }

            ThrowModuleLoadError(GetHandleTarget((HandleSlot*)support), (Exception)null);
        }
    }

	/// <summary>
	/// Allocates a handle with a null target and stores its value as a 32-bit int in the slot; the
	/// slot must later go to FreeHandle or the handle stays allocated.
	/// </summary>
	[DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe HandleSlot* AllocHandle(HandleSlot* slot)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)slot = (int)handle.ToPointer();
        return slot;
    }

	/// <summary>
	/// Frees the handle whose value the slot holds and zeroes the slot.
	/// </summary>
	[SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(HandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        *(int*)slot = 0;
    }

	/// <summary>
	/// Replaces the handle's target with the string and returns the slot.
	/// </summary>
	[DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe HandleSlot* SetHandleTarget(HandleSlot* slot, string target)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = target;
        return slot;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the handle's target is not a string; a null target
    /// gives null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetHandleTarget(HandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle handle = (GCHandle)pointer;
        return (string)handle.Target;
    }

    /// <summary>
    /// Returns null when no pointer is held; otherwise the GCHandle rebuilt from the pointer, boxed
    /// as a ValueType.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetStoredValue()
    {
        if (StoredHandlePointer != null)
        {
            IntPtr pointer = new IntPtr(StoredHandlePointer);
            return (ValueType)GCHandle.FromIntPtr(pointer);
        }

        return null;
    }

    /// <summary>
    /// The raw pointer is cleared before ny receives the value.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void SetStoredValue(object value)
    {
        StoredHandlePointer = null;
        ny(value);
    }

	/// <summary>
	/// True when nz returns something other than null.
	/// </summary>
	[SecuritySafeCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasStoredValue()
    {
        int stored;
        if (nz() == null)
        {
            stored = 0;
        }
        else
        {
            stored = 1;
        }

        return stored != 0;
    }

    /// <summary>
    /// On the first acquisition no value is stored yet, so a fresh object is stored and the count
    /// reset to 0 before the increment: the first call leaves 1, the second 2.
    /// </summary>
    [SecurityCritical]
	[DebuggerStepThrough]
    internal static void IncrementInitCount()
    {
        if (!HasStoredValue())
        {
            SetStoredValue(new object());
            InitReferenceCount = 0;
        }

        InitReferenceCount = InitReferenceCount + 1;
    }

    /// <summary>
    /// oa runs only when the decrement lands exactly on 0.
    /// </summary>
    [SecurityCritical]
	[DebuggerStepThrough]
    internal static void DecrementInitCount()
    {
        InitReferenceCount = InitReferenceCount - 1;
        if (InitReferenceCount == 0)
        {
            oa();
        }
    }

    /// <summary>
    /// Always counts the call, then reports whether a stored value is present.
    /// </summary>
    [SecurityCritical]
	[DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcquireInit()
    {
        IncrementInitCount();
        return HasStoredValue();
    }

    /// <summary>
    /// Undoes one AcquireInit by decrementing the shared count.
    /// </summary>
    [SecurityCritical]
	[DebuggerStepThrough]
    internal static void ReleaseInit()
    {
        DecrementInitCount();
    }

    /// <summary>
    /// Allocates a 128-byte buffer with room for 32 four-byte entries, stores it encoded in both ff
    /// and fg so the list starts empty, and returns 1 only when AcquireInit reports a stored value,
    /// otherwise 0.
    /// </summary>
    [SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (AcquireInit() == expected)
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            ff = (delegate*<void>*)EncodePointer(buffer.ToPointer());
            fg = ff;
            fe = 32U;
            result = 1;
        }

        return result;
    }

	/// <summary>
	/// Sets up the per-domain exit list the same way, but returns 1 even when AcquireInit reports
	/// no stored value and no buffer was set up.
	/// </summary>
	[DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        if (AcquireInit() == expected)
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(buffer.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32U;
        }

        return 1;
    }

	/// <summary>
	/// The module is found through the type b.ThisModule, so tokens resolved against it belong to
	/// that module.
	/// </summary>
	[DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The value of methodToken is cast to int and used as a method metadata token of this module;
    /// the result is that method's native entry address.
    /// </summary>
    [SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        IntPtr pointer;
        RuntimeMethodHandle methodHandle;
        ModuleHandle module = GetThisModuleHandle();
        methodHandle = module.ResolveMethodHandle((int)methodToken);
        pointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }
}
