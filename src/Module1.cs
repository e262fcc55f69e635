/*
 * Lists the ready fixed and removable drives with their volume serials, keeping the list inside an
 * unmanaged cDiskID block. @new and delete allocate and free the raw block. construct zeroes it,
 * wraps a new List in a GCHandle stored in disks and runs a first detection, and destruct frees
 * that handle. detect therefore works only between construct and destruct; each call clears and
 * refills the same list and sets found.
 */
namespace TaltaVel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;

    unsafe static class Module1
    {
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern bool GetVolumeInformation(string rootPathName, IntPtr volumeNameBuffer, int volumeNameSize, out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags, IntPtr fileSystemNameBuffer, int fileSystemNameSize);

        public static void* @new(int size)
        {
            // AllocHGlobal leaves the block uninitialised; construct overwrites it before any
            // field is read.
            return (void*)Marshal.AllocHGlobal(size);
        }
        public static void delete(void* block)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
        public static cDiskID* construct(cDiskID* disk)
        {
            *disk = new cDiskID();
            disk->disks = GCHandle.ToIntPtr(GCHandle.Alloc(new List<string[]>()));
            Module1.detect(disk);
            return disk;
        }
        public static void destruct(cDiskID* disk)
        {
            GCHandle.FromIntPtr(disk->disks).Free();
            // Zeroing disks leaves no freed handle value in the block.
            disk->disks = IntPtr.Zero;
        }
        /// <summary>
        /// Detects the ready fixed and removable drives anew: one row a disk (Disk, Type, Size, Letter, Serial).
        /// </summary>
        public static List<string[]> detect(cDiskID* disk)
        {
            List<string[]> rows = (List<string[]>)GCHandle.FromIntPtr(disk->disks).Target;
            rows.Clear();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                uint serial, maximumComponentLength, fileSystemFlags;
                // Null buffers with zero sizes ask only for the serial, and a drive whose query
                // fails is skipped.
                if ((drive.DriveType != DriveType.Fixed && drive.DriveType != DriveType.Removable) || !drive.IsReady
                    || !GetVolumeInformation(drive.Name, IntPtr.Zero, 0, out serial, out maximumComponentLength, out fileSystemFlags, IntPtr.Zero, 0))
                {
                    continue;
                }
                // For example, a TotalSize of 500107862016 bytes divided by 2^30 gives "465.76
                // GB", and a serial of 0x1A2B3C formats as "001A2B3C".
                rows.Add(new string[] { drive.VolumeLabel, drive.DriveType.ToString(), string.Format("{0:0.##} GB", drive.TotalSize / 1073741824.0), drive.Name, serial.ToString("X8") });
            }
            // found is set to 1 when at least one row was added and 0 otherwise.
            disk->found = (byte)(rows.Count > 0 ? 1 : 0);
            return rows;
        }
    }
}
