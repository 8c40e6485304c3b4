/*
 * Named-user set that is replaced wholesale, queried by user name and read back as an array.
 */
using System.Collections.Generic;
using Norrovo.Distributor.Services.NamedUsers;

internal interface INamedUserList
{
	bool IsNamedUser(string userName);

	void SetNamedUsers(IEnumerable<NamedUserModel> namedUsers);

	NamedUserModel[] GetNamedUsers();
}
