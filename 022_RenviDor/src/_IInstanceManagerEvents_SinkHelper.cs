/*
 * Receives callbacks of the _IInstanceManagerEvents interface and forwards each one to the
 * matching delegate field, doing nothing when that field is null. Each object carries a delegate
 * along with the cookie from the Advise call that registered it. The same cookie can later be
 * passed to Unadvise.
 */
using System.Runtime.InteropServices;

namespace RenviDor
{
	/// <summary>
	/// ClassInterfaceType.None exposes only the implemented event interface to COM, and FHidden
	/// keeps the type out of type-library browsers.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IInstanceManagerEvents_SinkHelper : _IInstanceManagerEvents
	{
		public _IInstanceManagerEvents_SetJobStatusEventHandler m_SetJobStatusDelegate;
		public _IInstanceManagerEvents_SetOverallProgressEventHandler m_SetOverallProgressDelegate;
		public _IInstanceManagerEvents_SelectPathListEventHandler m_SelectPathListDelegate;
		public _IInstanceManagerEvents_SetForegroundWindowEventHandler m_SetForegroundWindowDelegate;
		public _IInstanceManagerEvents_ExecuteCommandEventHandler m_ExecuteCommandDelegate;
		public _IInstanceManagerEvents_GetActiveWizardEventHandler m_GetActiveWizardDelegate;
		public _IInstanceManagerEvents_GetActivePageEventHandler m_GetActivePageDelegate;
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise for this sink; it stays zero until the sink
		/// is advised.
		/// </summary>
		public int m_dwCookie;

		public void SetJobStatus(string actionDescription)
		{
			if (m_SetJobStatusDelegate != null)
			{
				m_SetJobStatusDelegate(actionDescription);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void SetOverallProgress(string jobName, string strProgress, int currentValue)
		{
			if (m_SetOverallProgressDelegate != null)
			{
				m_SetOverallProgressDelegate(jobName, strProgress, currentValue);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void SelectPathList(object pVariantArray)
		{
			if (m_SelectPathListDelegate != null)
			{
				m_SelectPathListDelegate(pVariantArray);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void SetForegroundWindow(bool bBringBackup2Top)
		{
			if (m_SetForegroundWindowDelegate != null)
			{
				m_SetForegroundWindowDelegate(bBringBackup2Top);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void ExecuteCommand(string commandLine)
		{
			if (m_ExecuteCommandDelegate != null)
			{
				m_ExecuteCommandDelegate(commandLine);
				return;
			}
			else
			{
				return;
			}
		}
		
		/// <summary>
		/// pType is passed by reference so the handler can write the wizard type back to the
		/// caller; with no handler it is returned unchanged.
		/// </summary>
		public void GetActiveWizard(ref WizardType pType)
		{
			if (m_GetActiveWizardDelegate != null)
			{
				m_GetActiveWizardDelegate(ref pType);
				return;
			}
			else
			{
				return;
			}
		}
		
		public void GetActivePage(ref WizardPage pPage)
		{
			if (m_GetActivePageDelegate != null)
			{
				m_GetActivePageDelegate(ref pPage);
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly creates sinks; every delegate starts null, so an
		/// unconfigured sink ignores all callbacks.
		/// </summary>
		internal _IInstanceManagerEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_SetJobStatusDelegate = null;
			m_SetOverallProgressDelegate = null;
			m_SelectPathListDelegate = null;
			m_SetForegroundWindowDelegate = null;
			m_ExecuteCommandDelegate = null;
			m_GetActiveWizardDelegate = null;
			m_GetActivePageDelegate = null;
		}
	}
}
