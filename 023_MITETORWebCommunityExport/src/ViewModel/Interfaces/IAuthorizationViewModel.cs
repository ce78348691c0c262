/*
 * Like the login contract but without credentials. It shows the community name and benefits text
 * and offers authorize, sign-up and WhatIs commands with a settable cursor.
 */
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface IAuthorizationViewModel : IViewModel
	{
		string CommunityName { get; }
		string Benefits { get; }

		Cursor Cursor { get; set;
		}

		ICommand AuthorizeCommand { get; }
		ICommand SignupCommand { get; }
		ICommand WhatIsCommand { get; }
	}
}
