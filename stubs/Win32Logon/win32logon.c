/*
 * Stand-in for the Windows sign-in calls of Elrora's PromptForCredentials, which Linux lacks:
 * advapi32's LogonUser and kernel32's GetLastError and CloseHandle. Elrora.dll.config maps both
 * DLLs to this library under Mono. A user known to this machine's user database logs on, and the
 * token handed back is the user's id, which Mono's WindowsIdentity takes as a uid; any other name
 * is refused with ERROR_LOGON_FAILURE, set as the thread's last error (and in errno, where Mono
 * reads the last error of a call declared with SetLastError). A logon that succeeds leaves the last
 * error as it was, which Windows does not promise to clear. It reads no password store, so the
 * password is not checked. Closing the token has nothing to release.
 * Built with gcc by Elrora's build (Elrora/src/Elrora.csproj).
 */
#include <errno.h>
#include <pwd.h>
#include <stddef.h>
#include <stdint.h>

#define ERROR_LOGON_FAILURE 1326

static __thread int last_error = 0;

int LogonUser(const char *username, const char *domain, const char *password,
	int logonType, int logonProvider, intptr_t *token)
{
	struct passwd *user = username != NULL && username[0] != '\0' ? getpwnam(username) : NULL;

	if (user == NULL)
	{
		last_error = ERROR_LOGON_FAILURE;
		errno = ERROR_LOGON_FAILURE;
		return 0;
	}
	*token = (intptr_t)user->pw_uid;
	return 1;
}

int GetLastError(void)
{
	return last_error;
}

int CloseHandle(intptr_t handle)
{
	return 1;
}
