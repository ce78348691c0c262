/*
 * Declares a director that raises Yes and No button events.
 */
using System;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface INoMatchDirector : IViewDirector
	{
		// Events
		event Action YesButtonPressed;
		event Action NoButtonPressed;
	}
}
