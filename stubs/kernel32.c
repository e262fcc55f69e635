/* Stand-in for the one Windows call the program makes, kernel32's GetVolumeInformation, on Linux:
   built into stubs/libkernel32.so and found through LD_LIBRARY_PATH. The volume serial is the
   file-system id that statvfs gives for the drive's root; the call fails where statvfs fails. */
#include <sys/statvfs.h>

int GetVolumeInformationA(const char *root, char *volume_name, unsigned volume_name_size,
	unsigned *serial, unsigned *maximum_component_length, unsigned *file_system_flags,
	char *file_system_name, unsigned file_system_name_size)
{
	struct statvfs st;
	if (statvfs(root, &st) != 0)
		return 0;
	*serial = (unsigned)st.f_fsid;
	*maximum_component_length = (unsigned)st.f_namemax;
	*file_system_flags = 0;
	return 1;
}
