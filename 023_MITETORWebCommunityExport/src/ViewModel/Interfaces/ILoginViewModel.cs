/*
 * View-model contract for a credential login form. It has an editable username and password,
 * labels for the community and credential type, a settable cursor, and login, sign-up and WhatIs
 * commands.
 */
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface ILoginViewModel : IViewModel
	{
		string Username { get; set; }
		string Benefits { get; }
		string Password { get; set; }
		string CredentialTypeLabel { get; }
		string CommunityName { get; }

		Cursor Cursor { get; set;
		}

		ICommand LoginCommand { get; }
		ICommand SignupCommand { get; }
		ICommand WhatIsCommand { get; }
	}
}
